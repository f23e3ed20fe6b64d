/*
 * Rotates a set of electric circles until the active elements gather around a fixed centre point.
 * Selecting a circle highlights it and reparents every element within 2 units of it under its
 * Center, so those elements turn with it. Each rotate tap turns that Center by 60 degrees. It then
 * tests whether every active element lies within 2.4 units of the centre.
 */
using System.Linq;
using UnityEngine;

public class Closeup14_8 : Closeup {

    public static Closeup14_8 instance;
    public ElectricCircle[] circles;
    public GameObject[] elements;
    public GameObject[] activeElements;
    public Sprite onState;
    public Sprite offState;
    private GameObject currentActiveCircle;
    private Vector3 center = new Vector3(0.13f, 0.51f);
    private int currentActive = -1;
    private float threshHold = 2f;
    private float activePointsThreshHold = 2.4f;

    public override void Init(){
        instance = this;
        // Starts with the first circle selected, so rotation works before any click.
        Clicked(circles[0]);
    }

    public override void Tapped(string tapId) {
        switch (tapId)
        {
            case "rotateLeft":
                Rotate(1);
                break;
            case "rotateRight":
                Rotate(-1);
                break;
        }
    }

    private void Rotate(int direction)
    {
        if (currentActiveCircle == null)
            return;
        Sounds.instance.Play("MotorClicking");
        EnableTapArea("rotateLeft", false);
        EnableTapArea("rotateRight", false);
        EnableCircles(false);
        // Circles and rotate taps stay disabled for the 0.4 s turn, so no other circle can take
        // elements over mid-rotation.
        LeanTween.rotateAroundLocal(currentActiveCircle, new Vector3(0f, 0f, 1f), 60*direction, 0.4f).setEaseOutCirc().setOnComplete(() =>
        {
            EnableTapArea("rotateLeft");
            EnableTapArea("rotateRight");
            EnableCircles();
            CheckPuzzle();
        });
    }

    private void CheckPuzzle()
    {
        if (activeElements.Any(element => Vector3.Distance(element.transform.position, center) > activePointsThreshHold))
            return;
        EnableTapArea("rotateLeft",false);
        EnableTapArea("rotateRight",false);
        EnableCircles(false);
        PuzzleComplete();
    }

    private void PuzzleComplete()
    {
        level.CloseupAction("PowerTurnedOn");
        OnComplete();
    }

    private void EnableCircles(bool flag = true)
    {
        foreach (ElectricCircle circle in circles)
        {
            circle.Enable(flag);
        }
    }

    public void Clicked(ElectricCircle electricCircle)
    {
        if (currentActive == electricCircle.id)
            return;
        foreach (ElectricCircle circle in circles)
        {
            circle.Activate(circle.id == electricCircle.id);
        }
        foreach (GameObject element in elements)
        {
            // An element near two circles belongs to whichever circle was selected last.
            if (Vector3.Distance(element.transform.position,electricCircle.transform.position)<threshHold)
                element.transform.parent = electricCircle.Center.transform;
        }
        currentActiveCircle = electricCircle.Center;
        currentActive = electricCircle.id;
    }

    public override void SkipPuzzle()
    {
        base.SkipPuzzle();
        EnableCircles(false);
        EnableTapArea("rotateLeft",false);
        EnableTapArea("rotateRight",false);
        Invoke("FinishPuzzle",0.8f);
    }

    private void FinishPuzzle()
    {
        foreach (GameObject element in elements)
        {
            // Skipping moves nothing. It only shows each element as on or off by its current
            // distance from the centre.
            element.GetComponent<SpriteRenderer>().sprite = Vector3.Distance(element.transform.position, center) <
                                                            activePointsThreshHold
                ? onState
                : offState;
        }
        PuzzleComplete();
    }
}
