/*
 * Runs a dance-step sequence game. Inserting a token starts a beat loop and shows slot 0; each
 * Step press records its id and advances the monitor. After eight presses GameOver compares the
 * record with correctCombo. A match completes the puzzle; otherwise the game stops and the coin
 * slot is offered again, which also happens when the closeup opens or closes unfinished. It also
 * places darts on the closed darts top from polar coordinates.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Closeup12_6 : Closeup
{
	public static Closeup12_6 instance;

    public Step[] steps;
    public GameObject dartsTopClosed;
    public GameObject lidClosed;
    public GameObject lidOpen;
    public GameObject danceMachine;
    public GameObject leftBass;
    public GameObject rightBass;
    public GameObject particles;
    public GameObject token;
    public GameObject monitor1;
    public GameObject[] numbers;
    public GameObject[] arrows;
    public GameObject[] darts;
    public Blink cross;
    public UseTarget coinTarget;

    /// <summary>
    /// Step ids that must be pressed in order, one per monitor slot; combo receives the player's
    /// ids.
    /// </summary>
    private int[] correctCombo = { 1, 3, 5, 4, 5, 1, 3, 2 };
    private int[] combo = new int[8];
    int soundCount;

    [HideInInspector]
    public int currentStep;
    bool stopped;
    bool canEnableHint;

    public override void Init ()
	{
        instance = this;

        foreach (Step s in steps)
        {
            // Steps report presses back through main, so Init must run before any Step is pressed.
            s.main = this;
        }
    }

    public override void Tapped(string tapId)
    {
        switch (tapId)
        {
            case "exit":
                level.LevelComplete();
                break;
        }
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "tokenTarget")
        {
            InsertToken();
        }
    }

    void InsertToken()
    {
        level.CloseupAction("TokenUsed");
        coinTarget.Enable(false);
        token.transform.localPosition = new Vector3(1.269f, 1.416f);
        token.SetActive(true);
        LeanTween.moveLocalY(token, 0.68f, 0.75f).setEaseInCirc()
            .setOnComplete(StartGame);
    }

    void StartGame()
    {
        // Clearing combo means a run stopped early can't match, since every target id is nonzero.
        for (int i = 0; i < combo.Length; i++)
        {
            combo[i] = 0;
        }

        particles.SetActive(true);
        token.SetActive(false);
        currentStep = 0;
        SetUpMonitor();
        stopped = false;
        EnableSteps(true);
        PulseIn();

        // Skipping is offered only while a game runs after the hint is enabled, and GameOver
        // withdraws it.
        if (canEnableHint && !isComplete)
        {
            canSkip = true;
        }
    }

    void SetUpMonitor()
    {
        LeanTween.alpha(monitor1, 0, 0.2f);
        ShowNumber(currentStep, true);
        numbers[currentStep].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        arrows[currentStep].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

        LeanTween.scale(numbers[currentStep], new Vector3(0.8f, 0.8f, 1), 0.2f);
        LeanTween.scale(arrows[currentStep], new Vector3(1, 1, 1), 0.2f);
    }

    void ShowNumber(int step, bool enable)
    {
        numbers[step].SetActive(enable);
        arrows[step].SetActive(enable);
    }

    void GameOver (bool showError = false)
    {
        LeanTween.alpha(monitor1, 1, 0.2f).setDelay(1.5f);
        ShowNumber(currentStep, false);
        stopped = true;
        canSkip = false;
        particles.SetActive(false);
        EnableSteps(false);

        // Compares by index; for example, presses 1,3,5,4,5,1,3,3 differ only at index 7, so
        // isWrong is true.
        bool isWrong = correctCombo.Where((t, i) => combo[i] != t).Any();  // return true if any element is wrong

        if (isWrong == true)
        { 
            // Only the eighth-press path passes showError; Open, Close and skip stop silently.
            if (showError)
            {
                cross.Activate(0.3f, false);
                Sounds.instance.Play("wrong");
            }
        }
        else
        {
            PuzzleComplete();
        }

        // Also reached on a wrong or cancelled run, re-arming the coin slot and asking the level
        // for the token hint.
        if (!isComplete)
        {
            coinTarget.Enable(true);
            level.CloseupAction("EnableTokenHint");
        }
    }

    void EnableSteps(bool flag)
    {
        foreach (Step s in steps)
        {
            s.Enable(flag);
        }
    }

    void PuzzleComplete()
    {
        level.CloseupAction("DancePuzzleComplete");
        OnComplete();
    }

    public void OpenDartsTop()
    {
        dartsTopClosed.transform.localRotation = Quaternion.Euler(0, 0, 100);
    }

    public void EnableDanceHint()
    {
        canEnableHint = true;
        coinTarget.hasHint = true;
    }

    public void OpenBox()
    {
        lidClosed.SetActive(false);
        lidOpen.SetActive(true);
    }

    public void Pressed(Step step)
    {
        combo[currentStep] = step.stepId;

        // On the eighth press, when currentStep is 7, the run ends instead of advancing.
        if (currentStep + 1 >= correctCombo.Length)
        {
            GameOver(true);
        }
        else
        {
            currentStep++;
            // The new slot pops in from oversize while the previous one is hidden and shrunk to
            // zero.
            numbers[currentStep].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            arrows[currentStep].transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);

            ShowNumber(currentStep, true);

            LeanTween.scale(numbers[currentStep], new Vector3(0.8f, 0.8f, 1), 0.2f);
            LeanTween.scale(arrows[currentStep], new Vector3(1, 1, 1), 0.2f);

            ShowNumber(currentStep - 1, false);
            LeanTween.scale(numbers[currentStep - 1], new Vector3(0f, 0f, 0), 0.2f);
            LeanTween.scale(arrows[currentStep - 1], new Vector3(0f, 0f, 0), 0.2f);
        }
    }

    public void OpenExit()
    {
        danceMachine.transform.localPosition = new Vector3(7.18f, 1.115f);
        EnableTapArea("exit", true);
        coinTarget.Enable(false);
    }

    void PulseIn()
    {
        // stopped is checked only here, so a pulse already under way completes its PulseOut before
        // the loop ends.
        if (stopped)
            return;

        // soundCount alternates 0 and 1, so the beats go kick, snare, kick.
        if(soundCount == 0)
        {
            Sounds.instance.Play("kick", 0.5f);
            soundCount = 1;
        }else if( soundCount == 1)
        {
            Sounds.instance.Play("snare", 0.5f);
            soundCount = 0;
        }
        LeanTween.scale(leftBass, new Vector3(1.2f,1.2f), 0.2f)
            .setEaseOutExpo();

        LeanTween.scale(rightBass, new Vector3(1.2f,1.2f), 0.2f)
            .setEaseOutExpo()
            .setOnComplete(PulseOut);
    }

    void PulseOut()
    {
        LeanTween.scale(leftBass, new Vector3(1,1), 0.3f)
            .setEaseOutCirc();

        LeanTween.scale(rightBass, new Vector3(1, 1), 0.3f)
            .setEaseOutCirc()
            .setOnComplete(PulseIn);
    }

    public override void Close()
    {
        if (!isComplete)
        {
            GameOver();
        }
    }

    public override void Open(int source = 0)
    {
        // An unfinished game is reset whenever the closeup opens, so a new token is needed each
        // visit.
        base.Open();

        if (!isComplete)
        {
            GameOver();
        }
    }

    public void UpdateArrow(int angle, float radius, int arrowNumber, float direction, bool parent)
    {
        Vector3 arrowPos = new Vector3();
        // The board centre in this view. The angle gets a 99 offset and wraps once above 360, and
        // the radius is scaled down by 2.65; for example, angle 288 becomes 387, then 27, and
        // radius 2.16 becomes about 0.82.
        Vector3 distribCenter = new Vector3(-1.167f, 3.343f);
        angle += 99;

        if (angle > 360)
        {
            angle = angle - 360;
        }

        radius = radius / 2.65f;
        float rad = angle * Mathf.Deg2Rad;
        arrowPos.x = distribCenter.x + radius * Mathf.Cos(rad);
        arrowPos.y = distribCenter.y + radius * Mathf.Sin(rad);

        darts[arrowNumber].SetActive(true);
        darts[arrowNumber].transform.position = arrowPos;
        darts[arrowNumber].transform.localRotation = Quaternion.Euler(0, 0, direction);

        // Parented darts turn with dartsTopClosed when OpenDartsTop rotates it to 100.
        if (parent)
        {
            darts[arrowNumber].transform.parent = dartsTopClosed.transform;
        }
    }

    public void TakeArrows()
    {
        // Only hides the darts; any parented to dartsTopClosed stay there.
        foreach (GameObject d in darts)
        {
            d.SetActive(false);
        }
    }

    public override void SkipPuzzle()
    {
        base.SkipPuzzle();
        // GameOver first stops the beat and steps, then PuzzleComplete runs 0.8 s later whatever
        // combo holds.
        GameOver();
        Invoke("PuzzleComplete", 0.8f);
    }
}
