/*
 * Starts the reflection shine loop from Init. After Win it plays five flashes spaced 0.6 s apart,
 * then a medal reveal. When the medal lands, a sound plays, another closeup opens and the gamer
 * character speaks. OpenBox and DartsSolved only swap the lid visuals or disable the character.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Closeup12_1 : Closeup
{
	public static Closeup12_1 instance;

	public Character gamer;
    public GameObject medal;
    public GameObject face;
    public GameObject hero2;
    public GameObject hero1;
    public GameObject winScreen;
    public GameObject lidClosed;
    public GameObject lidOpen;
    public GameObject reflection;

    private int flashCount = 0;
	
	public override void Init ()
	{
        instance = this;
        Shine();
	}

    void Shine()
    {
        // Shine reschedules itself from its own completion, so the glint repeats, restarting from
        // this point after a random 3 to 7 second pause.
        reflection.transform.localPosition = new Vector3(1.56f, 2.09f);
        float delay = UnityEngine.Random.Range(3f, 7f);
        LeanTween.moveLocal(reflection, new Vector3(0.07f, 1.67f), 1)
            .setDelay(delay)
            .setOnComplete(Shine);
    }

    public void Win()
    {
        InvokeRepeating("FlashScreen", 0, 0.6f);
    }

    void FlashScreen()
    {
        flashCount++;

        // Calls 1 to 5 each flash; the sixth call, 3 s after Win, stops the repeat and moves on.
        if (flashCount == 6)
        {
            CancelInvoke("FlashScreen");
            TellDartsCombo();
        }
        else
        {
            Sounds.instance.Play("8bitJump");
            LeanTween.alpha(winScreen, 1, 0.2f);
            LeanTween.alpha(winScreen, 0, 0.2f).setDelay(0.2f);
        }
    }

    public void TellDartsCombo()
    {
        gamer.SetState(1);
        LeanTween.alpha(medal, 1, 0.8f).setDelay(1);
        LeanTween.alpha(face, 1, 0.8f).setDelay(1);
        LeanTween.alpha(hero2, 1, 0.8f).setDelay(1);
        LeanTween.alpha(hero1, 0, 0.8f).setDelay(1);
        // The medal drops at 2.3 s, after the 1 s delayed 0.8 s fades have finished.
        LeanTween.moveLocalY(medal, -6, 1).setDelay(2.3f)
            .setEaseInCirc()
            .setOnComplete(Say);
    }

    void Say()
    {
        Sounds.instance.Play("metalTile");
        level.OpenCloseup(1,0);
        gamer.Say();
    }

    public void OpenBox()
    {
        lidClosed.SetActive(false);
        lidOpen.SetActive(true);
    }

    public void DartsSolved()
    {
        gamer.Enable(false);
    }
}
