using UnityEngine;

// A gauge needle: SetValue turns it that many degrees clockwise from its place in the scene,
// at turnSpeed degrees a second; while shake is set it trembles around that angle.
public class PressureArrow : MonoBehaviour {
	public bool shake;
	public float turnSpeed = 40f;
	public float shakeAngle = 2f;
	float startAngle;
	float value;
	float targetValue;

	void Awake() {
		startAngle = transform.localEulerAngles.z;
	}

	public void SetValue(float value) {
		targetValue = value;
	}

	void Update() {
		value = Mathf.MoveTowards(value, targetValue, turnSpeed * Time.deltaTime);
		float angle = startAngle - value;

		if (shake) {
			angle += Random.Range(-shakeAngle, shakeAngle);
		}

		transform.localRotation = Quaternion.Euler(0, 0, angle);
	}
}
