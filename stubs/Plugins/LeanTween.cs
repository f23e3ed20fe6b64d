// SKELETON (to be replaced): stand-in for the LeanTween tweening library.
using System;
using UnityEngine;

public enum LeanTweenType { linear, easeInCubic, easeOutCubic, easeInOutCubic, easeInCirc }

public class LTDescr {
	public LTDescr setOnComplete(Action onComplete) => this;
	public LTDescr setOnStart(Action onStart) => this;
	public LTDescr setOnUpdate(Action<float> onUpdate) => this;
	public LTDescr setDelay(float delay) => this;
	public LTDescr setEase(LeanTweenType easeType) => this;
	public LTDescr setRepeat(int repeat) => this;
	public LTDescr setOnCompleteOnRepeat(bool isOn) => this;
	public LTDescr setEaseOutCirc() => this;
	public LTDescr setEaseInCirc() => this;
	public LTDescr setEaseInOutCirc() => this;
	public LTDescr setEaseOutBack() => this;
	public LTDescr setEaseInBack() => this;
	public LTDescr setEaseInOutBack() => this;
	public LTDescr setEaseOutCubic() => this;
	public LTDescr setEaseInCubic() => this;
	public LTDescr setEaseInOutCubic() => this;
	public LTDescr setEaseOutExpo() => this;
	public LTDescr setEaseInOutQuad() => this;
	public LTDescr setEaseInOutQuint() => this;
	public LTDescr setEaseOutElastic() => this;
	public LTDescr setEaseOutBounce() => this;
}

public class LeanTween : MonoBehaviour {
	public static LTDescr alpha(GameObject gameObject, float to, float time) => new LTDescr();
	public static LTDescr alpha(RectTransform rectTrans, float to, float time) => new LTDescr();
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => new LTDescr();
	public static LTDescr move(GameObject gameObject, Vector3 to, float time) => new LTDescr();
	public static LTDescr moveX(RectTransform rectTrans, float to, float time) => new LTDescr();
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) => new LTDescr();
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) => new LTDescr();
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => new LTDescr();
	public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time) => new LTDescr();
	public static LTDescr moveSplineLocal(GameObject gameObject, Vector3[] to, float time) => new LTDescr();
	public static LTDescr rotateZ(GameObject gameObject, float to, float time) => new LTDescr();
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) => new LTDescr();
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time) => new LTDescr();
	public static LTDescr delayedCall(float delayTime, Action callback) => new LTDescr();
	public static void cancel(GameObject gameObject) { }
}
