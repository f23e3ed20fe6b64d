/*
 * Cycles a camera monitor through its sprites, wrapping past either end; with three cameras, Next
 * from 2 shows 0 and Previous from 0 shows 2. Every image change, including a direct SetImage
 * call, also enables skipping in the owning Closeup3_7.
 */
using UnityEngine;

public class Monitor : MonoBehaviour {

    public Sprite[] cameras;

    public Closeup3_7 main;

    public SpriteRenderer image;

    public int currentCam;
    public int correctCam;

    public void ShowNextCam() {
        currentCam++;
        if (currentCam >= cameras.Length) {
            currentCam = 0;
        }
        SetImage(currentCam);
    }

    public void ShowPreviousCam() {
        currentCam--;
        if (currentCam< 0) {
            currentCam = cameras.Length - 1;
        }
        SetImage(currentCam);
    }

    public void SetImage(int id) {
        image.sprite = cameras[id];
        currentCam = id;
        main.EnableSkip();
    }
}
