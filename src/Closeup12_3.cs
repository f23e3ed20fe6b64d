/*
 * Scores a darts board. Each Hit animates the next dart into place, passes it to
 * Level12.UpdateArrow and adds its score. After the third dart it checks for exactly 126 points. A
 * correct total completes the puzzle and swings the top away; otherwise the score stays until
 * CollectMissles returns the darts to the inventory and resets it. hitCount both indexes missles
 * and counts darts thrown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Closeup12_3 : Closeup
{
	public static Closeup12_3 instance;

    public int[] points;
    public Vector3[] misslesPositions;
    public GameObject[] missles;
    public GameObject misslesGroup;
    public Text pointsDisplay;
    public Darts darts;
    public Interactable hint;
    public GameObject top;

    private readonly float[] misslesRotations = { 0, 90 };
    private int totalPoints;
    private int hitCount;
    private int targetPoints = 126;
    private float innerBullsEye = 0.14f;
    private float outerBullsEye = 0.3f;
    private float tripleRingMin = 0.98f;
    private float tripleRingMax = 1.15f;
    private float doubleRingMin = 2.06f;
    private float doubleRingMax = 2.22f;

    public override void Init ()
	{
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "hint")
        {
            level.CloseupAction("HintTaken");
        }
    }

    public void Hit(int sector, float radius, Vector2 position)
    {
        // i picks one of two start poses, a position with its matching rotation, so both arrays
        // need two entries.
        int i = UnityEngine.Random.Range(0, 2);
        LeanTween.alpha(missles[hitCount], 0, 0);
        missles[hitCount].SetActive(true);
        missles[hitCount].transform.position = misslesPositions[i];
        missles[hitCount].transform.localRotation = Quaternion.Euler(0, 0, misslesRotations[i]);

        LeanTween.move(missles[hitCount], position, 0.3f).setEaseOutExpo();
        LeanTween.alpha(missles[hitCount], 1, 0.3f).setEaseOutExpo();

        LeanTween.delayedCall(0.16f, PlaySound);

        ((Level12)level).UpdateArrow(sector * 18, radius, hitCount, misslesRotations[i], radius < tripleRingMax);

        // Darts inside the triple ring's outer edge are parented to top, so they turn with it when
        // PuzzleComplete rotates it.
        if (radius < tripleRingMax)
            missles[hitCount].transform.parent = top.transform;

        int addPoints = points[sector];

        // Bands by radius: under 0.14 scores 50, 0.14 to 0.3 scores 25, 0.98 to 1.15 triples, 2.06
        // to 2.22 doubles, beyond 2.22 scores 0, and other radii keep the sector value.
        if (radius < innerBullsEye)
        {
            addPoints = 50;
        }
        else if (radius > innerBullsEye && radius < outerBullsEye)
        {
            addPoints = 25;
        }
        else if (radius > tripleRingMin && radius < tripleRingMax)
        {
            addPoints = addPoints * 3;
        }
        else if (radius > doubleRingMin && radius < doubleRingMax)
        {
            addPoints = addPoints * 2;
        }
        else if (radius > doubleRingMax)
        {
            // miss
            addPoints = addPoints * 0;
        }

        hitCount++;
        totalPoints += addPoints;
        pointsDisplay.text = totalPoints.ToString();

        // The score is checked only after the third dart; any other total leaves hitCount at 3
        // until CollectMissles resets it.
        if (hitCount == 3)
            CheckComplete();
    }

    void PlaySound()
    {
        Sounds.instance.Play("arrowHit2");
    }

    void CheckComplete()
    {
        Inventory.instance.RemoveItemOfType("Level12Dart");

        if (totalPoints == targetPoints)
        {
            PuzzleComplete();
        }
        else
        {
            darts.hasMissles = false;
        }
    }

    void PuzzleComplete()
    {
        level.CloseupAction("DartsPuzzleSolved");
        OnComplete();
        darts.enabled = false;
        Invoke("TopSound", 1.2f);
        // The hint becomes usable only after top finishes its 1 s turn, 2 s after completion.
        LeanTween.rotateZ(top, 100, 1)
                .setEaseOutBounce()
                .setDelay(1)
                .setOnComplete(()=> hint.Enable(true));
    }

    void TopSound()
    {
        Sounds.instance.Play("Woosh");
    }

    public void CollectMissles(Vector2 collectPosition)
    {
        level.CloseupAction("ArrowsTaken");
        Vector2 position = Utils.WorldToCanvasPosition(collectPosition);
        Inventory.instance.CollectItem("Level12Dart", position);
        foreach(GameObject m in missles)
        {
            m.SetActive(false);
            // Re-parenting undoes the move to top made in Hit.
            m.transform.parent = misslesGroup.transform;
        }
        pointsDisplay.text = "0";
        totalPoints = 0;
        hitCount = 0;
    }

    public override void SkipPuzzle()
    {
        base.SkipPuzzle();
        Invoke("FinishPuzzle", 0.5f);
    }

    void FinishPuzzle()
    {
        pointsDisplay.text = "0";
        totalPoints = 0;
        hitCount = 0;
        // The two bullseyes give 100, so the third dart at 2.16, in the double ring, finishes the
        // puzzle only if points[15] doubled is 26.
        Hit(16, 0.065f, new Vector2(0.4f, 0.2f));

        Hit(16, 0.065f, new Vector2(0.4f, 0.2f));

        Hit(15, 2.16f, new Vector2(2.4f, 1));
    }

    public void EnablePuzzleSkip()
    {
        canSkip = true;
    }
}
