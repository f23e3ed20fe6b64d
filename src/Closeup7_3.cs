/*
 * Holds a five-digit lock whose digits come from PowerNumber controls, each reporting its value
 * under its own id. Every click stores the digit, re-checks the whole code against the fixed
 * combination and asks the level to refresh its button. Skipping is offered only after
 * PcPuzzleSolved has been called and while the code is still wrong. A skip freezes the digits and,
 * 0.8 seconds later, writes the combination into both the stored array and the visible controls.
 */
using UnityEngine;

public class Closeup7_3 : Closeup
{
    public static Closeup7_3 instance;
    public PowerNumber[] powerNums;
    public bool puzzleStateSolved;
    public bool pcPuzzleSolved;

    /// <summary>
    /// Indexed by PowerNumber.id. It starts as all zeros, so it cannot match the combination until
    /// each slot has been set.
    /// </summary>
    private int[] numbers = new int[5];
    private readonly int[] correctCombination = {1, 6, 3, 2, 5};
    
    public override void Init()
    {
        instance = this;
    }

    public void Clicked(PowerNumber powerNumber)
    {
        // Recomputing the solved flag on every click means a correct code that is changed again
        // becomes unsolved.
        numbers[powerNumber.id] = powerNumber.currentNumber;
        puzzleStateSolved = CheckPuzzle();
        level.CloseupAction("UpdateButtonState");
        EnableSkip();
    }

    private bool CheckPuzzle()
    {
        for (var i = 0; i < numbers.Length; i++)
        {
            if(numbers[i] != correctCombination[i]) return false;
        }

        return true;
    }

    public override void SkipPuzzle()
    {
        base.SkipPuzzle();
        EnableNums(false);
        Invoke("FinishPuzzle", 0.8f);
    }

    private void FinishPuzzle()
    {
        Sounds.instance.Play("ClickDistinct");
        // Updates the stored digits, each control's value and its label together, so a later click
        // on any control keeps the other digits correct.
        for (var i = 0; i < numbers.Length; i++)
        {
            numbers[i] = correctCombination[i];
            powerNums[i].currentNumber = correctCombination[i];
            powerNums[i].textBox.text = correctCombination[i].ToString();
        }

        puzzleStateSolved = CheckPuzzle();
        level.CloseupAction("UpdateButtonState");
    }

    private void EnableNums(bool flag)
    {
        foreach (var n in powerNums)
        {
            n.enabled = flag;
        }
    }

    public override void Close()
    {
        level.CloseupAction("UpdateButtonState");
    }

    public void EnableSkip()
    {
        // Example: the PC puzzle is done and the code is wrong, so skipping is allowed. Once the
        // code becomes correct, skipping is no longer allowed.
        canSkip = pcPuzzleSolved && !puzzleStateSolved;
    }

    public void PcPuzzleSolved()
    {
        pcPuzzleSolved = true;
        EnableSkip();
    }
}
