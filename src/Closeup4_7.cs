/*
 * Drives the main bathroom closeup. Its public methods, such as RemoveWater, CleanBathtub,
 * PutLockOn, LightFire and OpenDoor, change what is shown here. Its own components handle pulling
 * the curtain, placing the gas bottle, filling a bucket at the shower, placing that bucket and the
 * final exit, which completes the level. Boiling runs as a cut scene that fades the first bucket
 * out and the second in before enabling it.
 */
using UnityEngine;

public class Closeup4_7 : Closeup {

    public static Closeup4_7 instance;

    public GameObject[] cnobsMain;

    public GameObject spots;

    public Interactable snapper;

    public Interactable gasBottle;

    public GameObject gasBottle2;

    public GameObject water;

    public GameObject duck;

    public GameObject cat;

    public GameObject bucket;

    public Interactable bucket2;

    public GameObject steam;

    public UseTarget bucketPlace;

    public GameObject pose2;

    public GameObject kid;

    public GameObject wardrobe;

    public GameObject boot;

    public GameObject lock1;

    public GameObject lock2;

    public GameObject closedDoor;

    public GameObject fire;

    public GameObject openedDoor;

    public Tappable exit;

    public GameObject bubbles;

    public override void Init() {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "") {
        // The curtain reacts only to a snap action with value 1; any other action from it is
        // ignored and leaves it enabled.
        if (component.gameObject.name == "curtain" && action == "snap" && value == 1) {
            component.Enable(false);
            PullCurtain();
        }
        if (component.gameObject.name == "gasBottleTarget") {
            component.Enable(false);
            PlaceGasBottle();
        }
        if (component.gameObject.name == "shower") {
            component.Enable(false);
            GetFullBucket();
        }
        if (component.gameObject.name == "bucketPlace") {
            component.Enable(false);
            PlaceBucket();
        }
        if (component.gameObject.name == "exit") {
            component.Enable(false);
            level.LevelComplete();
        }
    }

    private void PlaceBucket() {
        level.CloseupAction("BucketPlaced");
        bucket.SetActive(true);
    }

    private void GetFullBucket() {

        level.CloseupAction("BucketFilled");

        // The filled bucket is collected into the inventory starting from the fixed world point
        // (0, 1.07), converted to a canvas position.
        var pos = Utils.WorldToCanvasPosition((new Vector3(0, 1.07f)));
        Inventory.instance.CollectItem("Level4Bucket2", pos, false);
        bucketPlace.Enable(true);
    }

    private void PlaceGasBottle() {
        level.CloseupAction("BottlePlaced");
        PlaceBottle();
    }

    private void PullCurtain() {

        level.CloseupAction("CurtainPulled");
        
        // Pulling the curtain turns on the closeupBtn1 tap area and enables both the gas bottle
        // and the snapper.
        EnableTapArea("closeupBtn1", true);
        gasBottle.Enable(true);
        snapper.Enable(true);

    }

    public void RemoveWater() {
        water.SetActive(false);
        duck.SetActive(false);
        cat.SetActive(false);
    }

    public void CleanBathtub() {
        spots.SetActive(false);
    }

    public void BoilWater() {
        level.StartCutScene();
        Sounds.instance.Play("waterBoil", 0.55f);
        // The first bucket starts fading only after 1.5 seconds, while the second fades in at
        // once. The cut scene ends when the first fade completes, about 2.1 seconds in.
        LeanTween.alpha(bucket, 0, 0.6f).setDelay(1.5f).setOnComplete(BoilFinished);
        LeanTween.alpha(bucket2.gameObject, 1, 0.6f);
    }

    void BoilFinished() {
        bucket2.Enable(true);
        steam.SetActive(true);
        // Once the water has boiled, the bucket place is disabled again, having been enabled when
        // the bucket was filled.
        bucketPlace.Enable(false);
        level.StopCutScene();
    }

    public void MoveCharacterInBath() {
        pose2.SetActive(true);
        kid.SetActive(true);
        kid.SetActive(true);
        wardrobe.SetActive(true);
        bubbles.SetActive(true);
    }

    public void PutLockOn() {
        lock1.SetActive(true);
    }

    public void ScrewInLock() {
        lock1.SetActive(false);
        lock2.SetActive(true);
    }

    public void OpenDoor() {
        EnableTapArea("closeupBtn1", false);
        LeanTween.alpha(lock2, 0, 0.5f).setDelay(0.3f);
        // The exit becomes tappable only after the closed door finishes fading, 0.8 seconds after
        // OpenDoor is called.
        LeanTween.alpha(closedDoor, 0, 0.5f).setDelay(0.3f).setOnComplete(() => exit.Enable(true));
        LeanTween.alpha(openedDoor, 1, 0.5f).setDelay(0.3f).setOnStart(() => Sounds.instance.Play("DoorCreak2"));
    }

    public void LightFire() {
        fire.SetActive(true);
    }

    public void RemoveBoot() {
        boot.SetActive(false);
    }

    public void PlaceBottle() {
        gasBottle2.SetActive(true);
    }

    public void FillBath() {
        // Filling the bath also turns off the closeupBtn2 tap area.
        EnableTapArea("closeupBtn2", false);
        water.SetActive(true);
    }
}
