/*
 * Turns an object about the z axis as the pointer is dragged around it, easing the shown angle
 * toward a target every frame. Drags can be limited to one direction, clamped, and snapped to
 * preset angles on release. A drag with almost no movement counts as a tap and plays a brief
 * wobble. targetAngle goes to main every frame, with action strings at drag start, release and
 * snap.
 */
using UnityEngine;

public class Rotator : BaseComponent
{
    public float targetAngle = 90.0f;
    public float currentAngle = 90.0f;
    public float maxAngle = 10000.0f;
    public float minAngle = -10000.0f;
    public float easing = 10.0f;
    public bool clamp = true;
    public enum RotatorDirection
    {
        All,
        Left,
        Right
    }

    public RotatorDirection direction;

    private Vector3 screenPos;
    public bool dragging = false;

    public float oldAngle;
    public float angle;

    public bool snap = false;
    public float[] snapAngles;
    public float change = 0.0f;
    [HideInInspector]
    public Quaternion q;
    bool moved = false;

    public string soundId = "none";
    public float volume = 0.2f;

    public float reactionSize = -10f;
    float reactionSpeed = 0.2f;
    float reactionThreshold = 1f;
    float reactionStartRotation;

    public override void Init()
    {

    }

    void OnMouseDown()
    {
        if (!isEnabled || IsPointerOverUIObject())
        {
            return;
        }

        // The pointer angle is measured around this screen position, and Update reuses the same
        // screenPos for the whole drag.
        screenPos = Camera.main.WorldToScreenPoint(this.transform.position);
        Vector3 pos = Input.mousePosition - screenPos;
        angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
        dragging = true;
        moved = false;

        if (main != null)
        {
            main.ComponentAction(this, targetAngle, "startDrag");
        }

        try
        {
            Level.instance.HintEvent(this);
        }
        catch (System.Exception ex)
        {

        }
    }

    public void SetRotation(float r)
    {
        currentAngle = r;
        targetAngle = r;
        q = Quaternion.AngleAxis(currentAngle, Vector3.forward);
        transform.rotation = q;
    }

    public override void OnEnabled(bool flag)
    {
        if (!flag)
        {
            // Ends any drag in progress. OnMouseUp clears dragging before its isEnabled check, so
            // the flag is reset even when disabled.
            OnMouseUp();
        }
    }

    void OnDisable()
    {
        OnMouseUp();
    }

    void OnMouseUp()
    {
        if (!dragging)
        {
            return;
        }

        dragging = false;

        if (!isEnabled)
        {
            return;
        }

        if (!moved)
        {
            OnTap();
        }
        moved = false;

        if (snap)
        {
            DoSnap();
        }

        if (main != null)
        {
            main.ComponentAction(this, targetAngle, "release");
        }
    }

    void OnTap()
    {
        if (!doUpdate)
        {
            return;
        }
        doUpdate = false;

        reactionStartRotation = transform.rotation.eulerAngles.z;
        // Clearing doUpdate stops Update from writing transform.rotation while the wobble tween
        // runs. ReactionComplete restores it once the tween has returned to the start angle.
        LeanTween.rotateZ(gameObject, reactionStartRotation + reactionSize, reactionSpeed).setEase(LeanTweenType.easeOutCubic).setOnComplete(GoBack);
    }

    void GoBack()
    {
        LeanTween.rotateZ(gameObject, reactionStartRotation, reactionSpeed).setEase(LeanTweenType.easeInCubic).setOnComplete(ReactionComplete);
    }

    void ReactionComplete()
    {
        doUpdate = true;
    }

    public void DoSnap()
    {
        if (snapAngles == null || snapAngles.Length == 0)
        {
            return;
        }

        // Picks the nearest snap angle by plain difference, with no wrap at 360, and ties keep the
        // earlier entry. Example: angles {0, 90, 180} with target 130 give distances 130, 40 and
        // 50, so 90 wins.
        float snappedAngle = targetAngle;
        float min = 10000f;

        for (int k = 0; k < snapAngles.Length; k++)
        {
            float dist = Mathf.Abs(snapAngles[k] - targetAngle);
            if (dist < min)
            {
                min = dist;
                snappedAngle = snapAngles[k];
            }
        }

        targetAngle = snappedAngle;

        if (soundId != "none")
        {
            Sounds.instance.Play(soundId, volume, true);
        }


        if (main != null)
        {
            main.ComponentAction(this, targetAngle, "snap");
        }
    }


    void Update()
    {
        if (!doUpdate)
        {
            return;
        }

        if (dragging)
        {
            oldAngle = angle;
            Vector3 pos = Input.mousePosition - screenPos;
            angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
            // DeltaAngle(angle, oldAngle) is oldAngle minus angle, wrapped to -180..180. A
            // counterclockwise move from 10 to 30 degrees gives -20, so targetAngle grows by 20,
            // and crossing the 180/-180 seam causes no jump.
            float diff = Mathf.DeltaAngle(angle, oldAngle);

            // Left keeps only counterclockwise turns (targetAngle growing); Right keeps only
            // clockwise ones.
            if (direction == RotatorDirection.Left && diff > 0f)
            {
                diff = 0f;
            }

            if (direction == RotatorDirection.Right && diff < 0f)
            {
                diff = 0f;
            }

            targetAngle -= diff;

            // Any frame that turns more than one degree marks the gesture as a drag, so release
            // will not treat it as a tap.
            if (Mathf.Abs(diff) > reactionThreshold)
            {
                moved = true;
            }

            if (clamp)
            {
                targetAngle = Mathf.Clamp(targetAngle, minAngle, maxAngle);
            }
        }

        // Closes 1/easing of the remaining gap each frame. With easing 10, a 90-degree gap moves 9
        // degrees this frame, then 8.1 the next.
        currentAngle += (targetAngle - currentAngle) / easing;
        q = Quaternion.AngleAxis(currentAngle, Vector3.forward);
        transform.rotation = q;

        if (main != null)
        {
            main.ComponentAction(this, targetAngle, string.Empty);
        }
    }
}
