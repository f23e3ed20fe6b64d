/*
 * Level 3 controller that reacts to progress strings from its closeups, updating the main scene
 * and calling closeups through their static instances. Unknown strings are ignored. The fire alarm
 * runs the longest timed sequence, with each step started by Invoke by method name. It opens the
 * main camera and starts a cut scene and the alarm ambience. It sprays water at 1.5 seconds,
 * starts the fire system at 3.5 seconds and stops the alarm sound at 10 seconds.
 */
using UnityEngine;

public class Level3 : Level {

    public GameObject man1;
    public GameObject man2;
    public GameObject man3;
    public GameObject man4;
    public Animator man3Hand;
    public GameObject watch;
    public GameObject bearTop;
    public GameObject bearBottom;
    public GameObject bear;
    public GameObject rag;
    public GameObject cupcake;
    public GameObject water;
    public GameObject doorOpen;
    public Animator fireSystem;
    public Animator fireHandle;
    public GameObject detectorWater2;
    public GameObject eyes;

    public Blink redLight;
    
    public override void InitLevel() {
        levelId = 3;
        redLight.Activate(0, true);
    }

    private void EnableFireSystemAnimation() {
        LeanTween.alpha(man3, 1, 0.6f);
        LeanTween.alpha(man3Hand.gameObject, 1, 0.6f);
        man3Hand.enabled = true;
        fireSystem.enabled = true;
        fireHandle.enabled = true;
    }

    public override void CloseupAction(string action) {
        switch (action) {
            case "CrossPuzzleSolved":
                AnalyticsManager.TrackCustomEvent(AnalyticsManager.SOLVE_CROSS_PUZZLE);
                // The scene changes for the solved cross puzzle happen one second later.
                Invoke("PuzzleSolved", 1f);
                break;
            case "BearMouthOpened":
                OpenBearMouth();
                break;
            case "RagTaken":
                rag.SetActive(false);
                break;
            case "WaterCleaned":
                // Cleaning the water enables hint 9 and clears the water both in the main scene
                // and in Closeup3_3.
                EnableCloseupHint(9, true);
                water.SetActive(false);
                Closeup3_3.instance.SweepWater();
                break;
            case "FireAlarmActivated":
                AnalyticsManager.TrackCustomEvent(AnalyticsManager.ACTIVATE_ALARM);
                OpenMainCamera();
                StartCutScene();
                ambientMusic = "alarm";
                StartAmbientSounds();
                Invoke("SprayWater", 1.5f);
                Invoke("ActivateFireAlarm", 3.5f);
                Invoke("StopAlarm", 10f);
                break;
            case "DoorOpened":
                OpenDoor();
                break;
            case "MuffinTaken":
                man4.SetActive(true);
                man2.SetActive(false);
                break;
            case "SafeUnlocked":
                AnalyticsManager.TrackCustomEvent(AnalyticsManager.OPEN_COMBINATION_SAFE);
                break;
            case "BlindSeen":
                Closeup3_7.instance.BlindsSeen();
                break;
        }
    }

    private void StopAlarm() {
        StopAmbientSounds();
        // The ambience name is cleared after stopping, so the alarm name does not stay set as the
        // level's ambient music.
        ambientMusic = string.Empty;
    }

    private void OpenDoor() {
        doorOpen.SetActive(true);
        Closeup3_4.instance.OpenDoor();
    }

    private void ActivateFireAlarm() {
        EnableFireSystemAnimation();
        LeanTween.alpha(man4, 0, 0.6f);
        eyes.SetActive(false);
        eyes.GetComponent<Eyes>().enabled = false;
        LeanTween.alpha(watch, 0, 0.6f);
        Closeup3_1.instance.ActivateFireAlarm();
        // AlarmActivated ends the cut scene 1.1 seconds after this, 4.6 seconds after the alarm
        // started, and enables closeup 5 with hints 5 and 7.
        Invoke("AlarmActivated", 1.1f);
    }

    private void AlarmActivated() {
        StopCutScene();
        EnableCloseup(5, true);
        EnableCloseupHint(5, true);
        EnableCloseupHint(7, true);
    }

    private void OpenBearMouth() {
        bearTop.SetActive(true);
        bearBottom.SetActive(true);
        bear.SetActive(false);
        rag.SetActive(true);
    }

    private void PuzzleSolved() {
        OpenCloseup(1, 0);
        man1.SetActive(false);
        man2.SetActive(true);
        cupcake.SetActive(true);
        Closeup3_1.instance.ShowMuffin();
    }

    private void SprayWater() {
        detectorWater2.SetActive(true);

        Closeup3_1.instance.SprayWater();
        Closeup3_2.instance.SprayWater();
        Closeup3_3.instance.SprayWater();
        Closeup3_6.instance.SprayWater();
        Closeup3_4.instance.SprayWater();
        Closeup3_9.instance.SprayWater();
    }

}
