// Stand-in for the Unity engine's host part: it holds the scene's game objects, calls the
// engine callbacks (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy,
// OnMouseDown, OnMouseUp), runs Invoke and coroutines, and advances time frame by frame.
// A program (the example, a test) builds the scene and drives it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Every frame lasts exactly this long, unlike Unity, whose deltaTime follows the real time
		/// between frames.
		/// </summary>
		public static float frameTime = 1f / 60f;

		// Exceptions thrown by the game's callbacks. The engine logs them and goes on, as Unity does.
		public static readonly List<Exception> errors = new List<Exception>();

		static readonly List<GameObject> gameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<Object> toDestroy = new HashSet<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static GameObject pressed;

		class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
		}

		// --- the scene ---------------------------------------------------------------

		internal static void Register(GameObject g) => gameObjects.Add(g);
		internal static IEnumerable<GameObject> AllGameObjects() => gameObjects.Where(g => !g.destroyed).ToList();

		internal static void ComponentAdded(Component c, bool refresh = true)
		{
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (refresh) Refresh(mb);
			}
		}

		// Calls Awake, OnEnable or OnDisable where a behaviour's active state has changed.
		internal static void Refresh(GameObject root)
		{
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true)) Refresh(mb);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed || !behaviours.Contains(mb)) return;
			if (mb.gameObject.activeInHierarchy && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			bool on = mb.isActiveAndEnabled;
			if (on && !mb.onEnableCalled)
			{
				mb.onEnableCalled = true;
				Call(mb, "OnEnable");
			}
			else if (!on && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Call(mb, "OnDisable");
				if (!mb.gameObject.activeInHierarchy) StopCoroutines(mb);
			}
		}

		internal static void MarkForDestroy(Object obj) => toDestroy.Add(obj);

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (Transform child in g.transform) DestroyNow(child.gameObject);
				foreach (Component c in g.components.ToList()) DestroyComponent(c);
				g.transform.parent?.children.Remove(g.transform);
				g.destroyed = true;
				gameObjects.Remove(g);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb && behaviours.Contains(mb))
			{
				if (mb.onEnableCalled) Call(mb, "OnDisable");
				mb.onEnableCalled = false;
				if (mb.awoken) Call(mb, "OnDestroy");
				behaviours.Remove(mb);
				CancelInvokes(mb, null);
				StopCoroutines(mb);
			}
			c.destroyed = true;
		}

		// Destroys every object and forgets time, input and pending work: a new, empty scene.
		public static void Reset()
		{
			foreach (GameObject g in gameObjects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
			gameObjects.Clear();
			behaviours.Clear();
			invocations.Clear();
			coroutines.Clear();
			toDestroy.Clear();
			errors.Clear();
			pressed = null;
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.frameCount = 0;
			Input.mousePosition = Vector3.zero;
		}

		// --- the frame loop -------------------------------------------------------------

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - frameTime / 2f) Frame();
		}

		static void Frame()
		{
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			Time.frameCount++;

			foreach (MonoBehaviour mb in behaviours.ToList())
				if (!mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					CallRoutine(mb, "Start");
				}

			RunInvokes();
			ForActive("Update");
			RunCoroutines();
			ForActive("LateUpdate");

			while (toDestroy.Count > 0)
			{
				var list = toDestroy.ToList();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		static void ForActive(string callback)
		{
			foreach (MonoBehaviour mb in behaviours.ToList())
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, callback);
		}

		// --- Invoke -------------------------------------------------------------------

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
			invocations.Add(new Invocation { target = target, method = method, time = Time.time + Math.Max(time, 0f), repeat = repeat });

		internal static void CancelInvokes(MonoBehaviour target, string method) =>
			invocations.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));

		internal static bool IsInvoking(MonoBehaviour target, string method) =>
			invocations.Any(i => i.target == (object)target && i.method == method);

		static void RunInvokes()
		{
			foreach (Invocation inv in invocations.Where(i => i.time <= Time.time + 1e-5f).OrderBy(i => i.time).ToList())
			{
				if (!invocations.Contains(inv)) continue;
				if (inv.repeat > 0f) inv.time += inv.repeat;
				else invocations.Remove(inv);
				if (!inv.target.destroyed) Call(inv.target, inv.method);
			}
		}

		// --- coroutines -----------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines.Where(c => c.owner == (object)owner).ToList())
			{
				co.done = true;
				coroutines.Remove(co);
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done) continue;
				if (co.waitingFor is WaitForSeconds && Time.time + 1e-5f < co.resumeAt) continue;
				Advance(co);
			}
		}

		static void Advance(Coroutine co)
		{
			co.waitingFor = null;
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); more = false; co.stack.Clear(); break; }
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested && !(top is CustomYieldInstruction))
				{
					co.stack.Push(nested);
					continue;
				}
				co.waitingFor = current;
				if (current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		// --- calling the game's code ------------------------------------------------------

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, name)] = m;
		}

		static void Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m != null) Guard(() => m.Invoke(mb, null));
		}

		static void CallRoutine(MonoBehaviour mb, string name)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return;
			object result = null;
			Guard(() => result = m.Invoke(mb, null));
			if (result is IEnumerator routine) StartCoroutine(mb, routine);
		}

		static void Guard(Action action)
		{
			try { action(); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (Exception e) { Report(e); }
		}

		static void Report(Exception e)
		{
			errors.Add(e);
			Debug.LogException(e);
		}

		// --- the player's mouse -------------------------------------------------------------

		// Presses the mouse on an object, as a player's touch on its collider: Input.mousePosition
		// moves to the object's place on the screen and its behaviours get OnMouseDown.
		// Returns false when the object can't be touched (inactive, or no enabled 2D collider).
		public static bool MouseDown(GameObject target)
		{
			// Only the target's own 2D colliders are checked, so nothing in front of it blocks the
			// press, unlike Unity, which raycasts from the camera and also answers to 3D
			// colliders.
			if (!Touchable(target)) return false;
			MoveMouse(Camera.main != null ? Camera.main.WorldToScreenPoint(target.transform.position) : target.transform.position);
			pressed = target;
			SendMouse(target, "OnMouseDown");
			return true;
		}

		// Releases the mouse: the object pressed last gets OnMouseUp, as in Unity.
		public static void MouseUp()
		{
			if (pressed == null) return;
			GameObject target = pressed;
			pressed = null;
			// OnMouseUpAsButton is never sent, unlike Unity, which sends it after OnMouseUp when
			// the release is over the collider that was pressed.
			SendMouse(target, "OnMouseUp");
		}

		public static bool Click(GameObject target)
		{
			if (!MouseDown(target)) return false;
			Step();
			MouseUp();
			Step();
			return true;
		}

		// Presses an object, moves the mouse over some frames to a world point and releases it there.
		public static bool Drag(GameObject target, Vector3 worldTo, float seconds = 0.3f)
		{
			if (!MouseDown(target)) return false;
			Vector3 from = Input.mousePosition;
			Vector3 to = Camera.main.WorldToScreenPoint(worldTo);
			int frames = Math.Max(1, (int)(seconds / frameTime));
			for (int i = 1; i <= frames; i++)
			{
				// No OnMouseDrag reaches the pressed object while it moves, unlike Unity, which
				// sends it every frame the mouse is held down.
				MoveMouse(Vector3.Lerp(from, to, (float)i / frames));
				Step();
			}
			Step(10);
			MouseUp();
			Step();
			return true;
		}

		public static void MoveMouse(Vector3 screenPoint) => Input.mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0f);

		static bool Touchable(GameObject g) =>
			g != null && g.activeInHierarchy && g.GetComponents<Collider2D>().Any(c => c.enabled);

		static void SendMouse(GameObject target, string callback)
		{
			foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
				if (mb.isActiveAndEnabled) Call(mb, callback);
		}

		// Presses a UI button as a player would: nothing happens when it is hidden or disabled.
		public static bool Press(UI.Button button)
		{
			if (button == null || !button.isActiveAndEnabled || !button.interactable) return false;
			button.onClick.Invoke();
			return true;
		}
	}
}
