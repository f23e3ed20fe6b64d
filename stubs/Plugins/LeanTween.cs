// Stand-in for the LeanTween tweening library (Dented Pixel): tweens driven by the frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeInCubic, easeOutCubic, easeInOutCubic, easeInCirc }

// Easing curves: a ratio of 0..1 in, the eased ratio out (Back and Elastic overshoot).
static class Ease {
	const float back = 1.70158f;
	public static float Linear(float t) => t;
	public static float InCubic(float t) => t * t * t;
	public static float OutCubic(float t) => 1f - InCubic(1f - t);
	public static float InOutCubic(float t) => t < 0.5f ? 4f * t * t * t : 1f - InCubic(2f - 2f * t) / 2f;
	public static float InCirc(float t) => 1f - Mathf.Sqrt(1f - t * t);
	public static float OutCirc(float t) => Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
	public static float InOutCirc(float t) => t < 0.5f ? InCirc(2f * t) / 2f : (1f + OutCirc(2f * t - 1f)) / 2f;
	public static float InBack(float t) => t * t * ((back + 1f) * t - back);
	public static float OutBack(float t) => 1f - InBack(1f - t);
	public static float InOutBack(float t) {
		const float s = back * 1.525f;
		float u = 2f * t;
		return t < 0.5f ? u * u * ((s + 1f) * u - s) / 2f : ((u - 2f) * (u - 2f) * ((s + 1f) * (u - 2f) + s) + 2f) / 2f;
	}
	public static float OutExpo(float t) => t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
	public static float InOutQuad(float t) => t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
	public static float InOutQuint(float t) => t < 0.5f ? 16f * (float)Math.Pow(t, 5) : 1f - (float)Math.Pow(2f - 2f * t, 5) / 2f;
	public static float OutElastic(float t) => t <= 0f ? 0f : t >= 1f ? 1f : (float)Math.Pow(2, -10 * t) * Mathf.Sin((10f * t - 0.75f) * 2f * Mathf.PI / 3f) + 1f;
	public static float OutBounce(float t) {
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}

public class LTDescr {
	internal GameObject target;
	internal float time, delay, passed;
	internal Func<float, float> ease = Ease.Linear;
	internal Func<Func<float, float>> begin; // at the start (after the delay): reads the start value, gives the setter
	internal Func<float, float> apply;        // sets the value for an eased ratio and returns the value
	internal Action onComplete, onStart;
	internal Action<float> onUpdate;
	internal int repeat = 1;
	internal bool onCompleteOnRepeat, dead;

	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
	public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
	public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
	public LTDescr setDelay(float delay) { this.delay = delay; return this; }
	public LTDescr setEase(LeanTweenType easeType) {
		switch (easeType) {
			case LeanTweenType.easeInCubic: return Set(Ease.InCubic);
			case LeanTweenType.easeOutCubic: return Set(Ease.OutCubic);
			case LeanTweenType.easeInOutCubic: return Set(Ease.InOutCubic);
			case LeanTweenType.easeInCirc: return Set(Ease.InCirc);
			default: return Set(Ease.Linear);
		}
	}
	/// <summary>
	/// A count below 2 gives a single pass here, since the count drops by one after each pass,
	/// unlike LeanTween, where a repeat of -1 loops without end.
	/// </summary>
	public LTDescr setRepeat(int repeat) { this.repeat = repeat; return this; }
	public LTDescr setOnCompleteOnRepeat(bool isOn) { onCompleteOnRepeat = isOn; return this; }
	public LTDescr setEaseOutCirc() => Set(Ease.OutCirc);
	public LTDescr setEaseInCirc() => Set(Ease.InCirc);
	public LTDescr setEaseInOutCirc() => Set(Ease.InOutCirc);
	public LTDescr setEaseOutBack() => Set(Ease.OutBack);
	public LTDescr setEaseInBack() => Set(Ease.InBack);
	public LTDescr setEaseInOutBack() => Set(Ease.InOutBack);
	public LTDescr setEaseOutCubic() => Set(Ease.OutCubic);
	public LTDescr setEaseInCubic() => Set(Ease.InCubic);
	public LTDescr setEaseInOutCubic() => Set(Ease.InOutCubic);
	public LTDescr setEaseOutExpo() => Set(Ease.OutExpo);
	public LTDescr setEaseInOutQuad() => Set(Ease.InOutQuad);
	public LTDescr setEaseInOutQuint() => Set(Ease.InOutQuint);
	public LTDescr setEaseOutElastic() => Set(Ease.OutElastic);
	public LTDescr setEaseOutBounce() => Set(Ease.OutBounce);

	LTDescr Set(Func<float, float> ease) { this.ease = ease; return this; }

	// Advances by dt; false when the tween is over.
	internal bool Advance(float dt) {
		passed += dt;
		if (passed < delay - 1e-4f) return true;
		if (apply == null) {
			apply = begin();
			onStart?.Invoke();
		}
		float ratio = passed - delay >= time - 1e-4f ? 1f : Mathf.Clamp01((passed - delay) / time);
		float value = apply(ease(ratio));
		onUpdate?.Invoke(value);
		if (ratio < 1f) return true;
		if (--repeat > 0) {
			passed = delay;
			if (onCompleteOnRepeat) onComplete?.Invoke();
			return true;
		}
		return false;
	}
}

public class LeanTween : MonoBehaviour {
	static LeanTween driver;
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	void Update() {
		foreach (LTDescr t in tweens.ToArray()) {
			if (t.dead) continue;
			if (t.target == null || !t.Advance(Time.deltaTime)) {
				// dropped before onComplete runs, so a throwing callback can't repeat
				t.dead = true;
				tweens.Remove(t);
				if (t.target != null) t.onComplete?.Invoke();
			}
		}
	}

	static LTDescr Add(GameObject target, float time, Func<Func<float, float>> begin) {
		if (driver == null) {
			tweens.Clear();
			driver = new GameObject("~LeanTween").AddComponent<LeanTween>();
		}
		var d = new LTDescr { target = target ?? driver.gameObject, time = time, begin = begin };
		tweens.Add(d);
		return d;
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float r) => a * (1f - r) + b * r;
	static float Lerp(float a, float b, float r) => a * (1f - r) + b * r;

	static LTDescr Vector(GameObject target, float time, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> to) =>
		Add(target, time, () => {
			Vector3 from = get(), end = to(from);
			return r => { set(Lerp(from, end, r)); return r; };
		});

	static LTDescr Axis(GameObject target, float time, Func<float> get, Action<float> set, float to) =>
		Add(target, time, () => {
			float from = get();
			return r => { float v = Lerp(from, to, r); set(v); return v; };
		});

	// The alpha of the SpriteRenderers and UI Graphics of an object and its children.
	static LTDescr Alpha(GameObject g, float to, float time) =>
		Add(g, time, () => {
			SpriteRenderer sr = g.GetComponentInChildren<SpriteRenderer>(true);
			Graphic gr = g.GetComponentInChildren<Graphic>(true);
			float from = sr != null ? sr.color.a : gr != null ? gr.color.a : to;
			return r => {
				float a = Lerp(from, to, r);
				foreach (SpriteRenderer s in g.GetComponentsInChildren<SpriteRenderer>(true)) s.color = new Color(s.color.r, s.color.g, s.color.b, a);
				foreach (Graphic s in g.GetComponentsInChildren<Graphic>(true)) s.color = new Color(s.color.r, s.color.g, s.color.b, a);
				return a;
			};
		});

	// A Catmull-Rom curve through points[1..n-2]; the first and last points only steer its ends.
	static LTDescr Spline(GameObject g, Vector3[] p, float time, bool local) {
		Transform t = g.transform;
		var lengths = new float[p.Length];
		float total = 0f;
		for (int i = 1; i < p.Length - 2; i++) total += lengths[i] = Vector3.Distance(p[i], p[i + 1]);
		return Add(g, time, () => r => {
			float at = r * total;
			int i = 1;
			while (i < p.Length - 3 && at > lengths[i]) at -= lengths[i++];
			float u = lengths[i] > 0f ? at / lengths[i] : 1f, u2 = u * u, u3 = u2 * u;
			Vector3 pos = 0.5f * (2f * p[i] + (p[i + 1] - p[i - 1]) * u + (2f * p[i - 1] - 5f * p[i] + 4f * p[i + 1] - p[i + 2]) * u2
				+ (3f * p[i] - p[i - 1] - 3f * p[i + 1] + p[i + 2]) * u3);
			if (local) t.localPosition = pos;
			else t.position = pos;
			return r;
		});
	}

	static float Closest(float from, float to) => from + Mathf.DeltaAngle(from, to);

	public static LTDescr alpha(GameObject gameObject, float to, float time) => Alpha(gameObject, to, time);
	public static LTDescr alpha(RectTransform rectTrans, float to, float time) => Alpha(rectTrans.gameObject, to, time);
	public static LTDescr scale(GameObject gameObject, Vector3 to, float time) {
		Transform t = gameObject.transform;
		return Vector(gameObject, time, () => t.localScale, v => t.localScale = v, f => to);
	}
	public static LTDescr move(GameObject gameObject, Vector3 to, float time) {
		Transform t = gameObject.transform;
		return Vector(gameObject, time, () => t.position, v => t.position = v, f => to);
	}
	/// <summary>
	/// This stub tweens localPosition.x, unlike LeanTween, which moves the RectTransform's anchored
	/// position; the two differ when anchors or pivot place the rect away from its parent's pivot.
	/// </summary>
	public static LTDescr moveX(RectTransform rectTrans, float to, float time) =>
		Axis(rectTrans.gameObject, time, () => rectTrans.localPosition.x, x => rectTrans.localPosition = new Vector3(x, rectTrans.localPosition.y, rectTrans.localPosition.z), to);
	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time) {
		Transform t = gameObject.transform;
		return Vector(gameObject, time, () => t.localPosition, v => t.localPosition = v, f => to);
	}
	public static LTDescr moveLocalX(GameObject gameObject, float to, float time) {
		Transform t = gameObject.transform;
		return Axis(gameObject, time, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), to);
	}
	public static LTDescr moveLocalY(GameObject gameObject, float to, float time) {
		Transform t = gameObject.transform;
		return Axis(gameObject, time, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), to);
	}
	public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time) => Spline(gameObject, to, time, false);
	public static LTDescr moveSplineLocal(GameObject gameObject, Vector3[] to, float time) => Spline(gameObject, to, time, true);
	// Rotations take the shorter way round to the target angle.
	public static LTDescr rotateZ(GameObject gameObject, float to, float time) {
		Transform t = gameObject.transform;
		return Add(gameObject, time, () => {
			Vector3 from = t.localEulerAngles;
			float end = Closest(from.z, to);
			return r => { float z = Lerp(from.z, end, r); t.localEulerAngles = new Vector3(from.x, from.y, z); return z; };
		});
	}
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time) {
		Transform t = gameObject.transform;
		return Vector(gameObject, time, () => t.localEulerAngles, v => t.localEulerAngles = v,
			f => new Vector3(Closest(f.x, to.x), Closest(f.y, to.y), Closest(f.z, to.z)));
	}
	public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time) {
		Transform t = gameObject.transform;
		return Add(gameObject, time, () => {
			Quaternion from = t.localRotation;
			return r => { t.localRotation = from * Quaternion.AngleAxis(add * r, axis); return add * r; };
		});
	}
	public static LTDescr delayedCall(float delayTime, Action callback) => Add(null, delayTime, () => r => r).setOnComplete(callback);

	// Drops the object's tweens without completing them.
	public static void cancel(GameObject gameObject) {
		foreach (LTDescr t in tweens.ToArray())
			if (t.target == gameObject) {
				t.dead = true;
				tweens.Remove(t);
			}
	}
}
