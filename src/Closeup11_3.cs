/*
 * Plays the scene where using the target hands over the ship. The character hides, and a timed
 * chain of tweens fades the mouse out, spins and removes a jumping mouse, starts a floating loop
 * and swaps the hand sprites for ship-holding ones. The cutscene begins in ReleaseRat and ends
 * from PlayWithShip. The second mouse head becomes usable at 2.6 s, and taking it stops the float
 * loop. CloseValve and EnableTarget are public hooks that swap the water for the valve and toggle
 * between the character and the target.
 */
using UnityEngine;

public class Closeup11_3 : Closeup {
    public static Closeup11_3 instance;
    public GameObject water;
    public GameObject valve;
    public GameObject waterflow;
    public GameObject mouth;
    public GameObject mouse;
    public GameObject mouseTail;
    public Animator ship;
    public Tappable mouseJumping;
    public GameObject mouseWater;
    public GameObject leftHand;
    public GameObject rightHand;
    public Animator leftHandShip;
    public Animator rightHandShip;
    public GameObject leftHandShipSprite;
    public GameObject rightHandShipSprite;
    public GameObject mouseHider;
    public Interactable mouseHead2;
    public Interactable lever;
    public Character character;
    public UseTarget target;

    public override void Init() {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        if (component.gameObject.name == "target") {
            ReleaseRat();
        }
        if (component.gameObject.name == "mouseHead2") {
            level.CloseupAction("MouseTaken");
            // Cancelling the tweens on mouseWater breaks the Float/FloatDown loop, which otherwise
            // reschedules itself on every completion.
            LeanTween.cancel(mouseWater);
            mouseHider.SetActive(false);
        }
    }

    void ReleaseRat() {
        level.CloseupAction("ShipGiven");
        level.StartCutScene();
        character.SetState(1);
        character.Hide();
        ship.gameObject.SetActive(true);
        character.GetComponent<Collider2D>().enabled = true;
        LeanTween.alpha(mouse, 0f, 0.4f).setDelay(0.2f);
        LeanTween.alpha(mouseTail, 0f, 0.4f).setDelay(0.2f);
        LeanTween.alpha(mouseJumping.gameObject, 1f, 0.4f).setDelay(0.2f);
        // Timeline in seconds: fades run from 0.2 to 0.6, the tap-remove happens at 0.6, the spin
        // runs from 1 to 1.6, ship play starts at 1.6 and the cutscene ends at 2.3, floating
        // starts at 2.0, and the head is enabled at 2.6.
        Invoke("TapMouse", 0.6f);
        LeanTween.rotateAroundLocal(mouseJumping.gameObject, new Vector3(0, 0, 1), 465, 0.6f).setDelay(1f);
        LeanTween.alpha(mouseHider, 1f, 0.8f).setDelay(2f);
        LeanTween.delayedCall(2f, Float);
        LeanTween.delayedCall(2.6f, EnableRat);
        LeanTween.delayedCall(1.6f, PlayWithShip);
    }

    void EnableRat(){
        mouseHead2.Enable(true, true);
    }

    void PlayWithShip() {
        ship.enabled = true;
        leftHandShip.enabled = true;
        rightHandShip.enabled = true;

        LeanTween.alpha(mouth, 0, 0.7f);
        LeanTween.alpha(leftHand, 0, 0.7f);
        LeanTween.alpha(rightHand, 0, 0.7f);
        LeanTween.alpha(leftHandShipSprite, 1, 0.7f);
        LeanTween.alpha(rightHandShipSprite, 1, 0.7f);
        Invoke("StopCutScene", 0.7f);
    }

    void TapMouse() {
        Sounds.instance.Play("mouse");
        mouseJumping.Tap(Tappable.TappableType.Remove);
    }

    void StopCutScene() {
        level.StopCutScene();
    }

    /// <summary>
    /// Bobs mouseWater between local Y -2.17 and -2.25, taking 0.8 s each way.
    /// </summary>
    void Float() {
        LeanTween.moveLocalY(mouseWater, -2.17f, 0.8f).setOnComplete(FloatDown);
    }

    void FloatDown() {
        LeanTween.moveLocalY(mouseWater, -2.25f, 0.8f).setOnComplete(Float);
    }

    public void CloseValve() {
        water.SetActive(false);
        waterflow.SetActive(false);
        valve.SetActive(true);

        lever.Enable(true, true);
    }

    public void EnableTarget(bool flag) {
        character.Enable(!flag, true);
        target.gameObject.SetActive(flag);
    }
}
