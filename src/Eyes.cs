using UnityEngine;

// Pupils that turn towards a target: they move from their place in the scene at most
// radius (local units) in the target's direction, at speed units a second.
public class Eyes : MonoBehaviour {
	public float radius = 0.05f;
	public float speed = 0.5f;
	Vector3 restPosition;
	Vector3 target;

	void Awake() {
		restPosition = transform.localPosition;
		target = transform.position;
	}

	public void LookAt(Vector3 target) {
		this.target = target;
	}

	void Update() {
		Vector3 direction = (transform.parent == null ? target : transform.parent.InverseTransformPoint(target)) - restPosition;
		direction.z = 0;
		Vector3 goal = restPosition + (direction.magnitude > radius ? direction.normalized * radius : direction);
		transform.localPosition = Vector3.MoveTowards(transform.localPosition, goal, speed * Time.deltaTime);
	}
}
