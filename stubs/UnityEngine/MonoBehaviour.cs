// Stand-in for the Unity engine's MonoBehaviour: Invoke, InvokeRepeating, coroutines,
// and the engine callbacks, which the stand-in host (Host.cs) calls.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnableCalled, started;

		internal override void OnCloned() { awoken = onEnableCalled = started = false; }

		public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Host.CancelInvokes(this, null);
		public void CancelInvoke(string methodName) => Host.CancelInvokes(this, methodName);
		public bool IsInvoking(string methodName) => Host.IsInvoking(this, methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
		public void StopAllCoroutines() => Host.StopCoroutines(this);

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeAt;
		internal bool done;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
}
