/*
 * Turns a ring when the pointer drags around its screen center, easing it toward a target angle
 * each frame. On release it snaps to the nearest 45° step and reports the step change to main. A
 * press that never moves past threshHold world units counts as a click and is passed to main
 * instead.
 */
using UnityEngine;

public class RingRotator : MonoBehaviour {
    public Closeup10_7 main;
    public int Id;
    public float threshHold = 2.0f;
    public float targetAngle;

    private bool dragging = false;
    private bool clicked = false;
    private bool moved = false;
    private Vector3 screenPos;

    private float[] snapAngles = new float[]{ 0f, 45f, 90f, 135f, 180f, 225f, 270f, 315f, 360f };

    private float angle;
	private float oldAngle;
	private int snapAngleIndex = 0;
    private int oldSnapAngleIndex = 0;
    private float currentAngle;
	private float easing = 5f;

	[HideInInspector]
	public Quaternion q;
	private Vector3 initialPosition;

	void OnMouseUp() {
        if (!this.enabled) {
            return;
        }
        clicked = false;
        dragging = false;

		if (!moved) {
			main.Clicked(Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}
        moved = false;

        Snap();
	}

	void OnMouseDown() {
		screenPos = Camera.main.WorldToScreenPoint(transform.position);
		Vector3 v3 = Input.mousePosition - screenPos;
		angle = Mathf.Atan2(v3.y, v3.x) * Mathf.Rad2Deg;
        if (!this.enabled) {
            return;
        }
		initialPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        clicked = true;
	}

	void Snap() {
        oldSnapAngleIndex = snapAngleIndex;
        // Normalising to [0,360) first keeps the nearest-step search inside the table. For
        // example, -30 becomes 330 and snaps to 315, which is index 7.
        currentAngle = ResetAngle(currentAngle);
		targetAngle = currentAngle;
		float shortestAngle = targetAngle;
		float minDistance = 5000;
		for (int i = 0; i < snapAngles.Length; i++) {
			float distanceCur = Mathf.Abs(snapAngles[i] - targetAngle);
			if (distanceCur < minDistance) {
				minDistance = distanceCur;
				shortestAngle = snapAngles[i];
				snapAngleIndex = i;
			}
		}
		targetAngle = shortestAngle;

        // Index 8 (360°) is the same position as 0, so it wraps. Moving from 315° to 360°
        // therefore reports 0 - 7 = -7.
        if (snapAngleIndex == 8) {
			snapAngleIndex = 0;
		}

		main.AdjustSlotPositions(snapAngleIndex - oldSnapAngleIndex, Id);
	}

    void Update() {
        if (clicked) {
			Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			float distance = Vector3.Distance(v3, initialPosition);
			if (distance > threshHold) {
				dragging = true;
                moved = true;
			}
		}

        if (dragging) {
			oldAngle = angle;
			Vector3 v3 = Input.mousePosition - screenPos;
			angle = Mathf.Atan2(v3.y, v3.x) * Mathf.Rad2Deg;

			// DeltaAngle gives the signed shortest turn, so crossing the ±180 seam of Atan2
			// doesn't jump by 360.
			float da = Mathf.DeltaAngle(angle, oldAngle);
			
			targetAngle -= da;	
		}

		// Each frame closes a fifth of the remaining gap. For example, easing from 0 toward 90
		// moves to 18, then to 32.4.
		currentAngle += (targetAngle - currentAngle)/easing;

		q = Quaternion.AngleAxis(currentAngle, Vector3.forward);
		transform.rotation = q;
	}

    private float ResetAngle(float angleReset) {
        while (angleReset >= 360) {
            angleReset -= 360;
        }
        while (angleReset < 0) {
            angleReset += 360;
        }
        return angleReset;
    }
}
