/*
 * Runs a potion-mixing machine with four flasks, indexed 0 to 3 as red, purple, orange and blue.
 * Dropping a flask on its target shows that flask and enables its colour button. Tapping a button
 * makes that flask current, and each slider snap then stores a quantity for it. Pulling the handle
 * checks every stored quantity against the required one and checks that all four flasks are
 * present. On failure it re-enables the slider; on success it plays the pouring animation and
 * later enables the finished potion. currentActive links the buttons, bars, slider positions and
 * quantities, and it stays -1 until a button is tapped.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Closeup14_6 : Closeup {

    public static Closeup14_6 instance;
    public GameObject[] flaskBars;
    public GameObject[] flasks;
    public GameObject[] buttons;
    public GameObject[] targets;
    public Slider slider;
    public Interactable potion;
    public GameObject handle;
    public GameObject tubeMask;
    public GameObject potionMask;

    /// <summary>
    /// Spline for the tube mask. LeanTween's spline treats the first and last points as control
    /// points, so the repeated end entries make the visible path run from (0.95, 0.3) to (-0.07,
    /// 2.77).
    /// </summary>
    private Vector3[] maskPath = new[]
        {
            new Vector3(0.95f, 0.3f),
            new Vector3(0.95f, 0.3f),
            new Vector3(3.3f, 0.6f),
            new Vector3(1.58f, 2.16f),
            new Vector3(3.21f,2.9f),
            new Vector3(2.3f,3.55f),
            new Vector3(-0.07f,2.77f),
            new Vector3(-0.07f,2.77f)
        };

    /// <summary>
    /// Current quantity per flask, from 0 to 6. It starts at 6, which matches the slider position 1
    /// stored below.
    /// </summary>
    private int[] flaskQuantity = new[] { 6, 6, 6, 6 };
    /// <summary>
    /// Required quantities, compared index by index: red must be 5, purple 2, orange 4 and blue 6.
    /// </summary>
    private int[] flaskCorrect = new[] { 5, 2, 4, 6 };
    [HideInInspector]
    public float[] flaskSliderPosition = new float[] { 1f, 1f, 1f, 1f };
    private int potionsActive;
    [HideInInspector]
    public int currentActive;

    public override void Init()
    {
        instance = this;
        currentActive = -1;
    }

    public override void Tapped(string tapId)
    {
        if (isComplete)
            return;

        switch (tapId)
        {
            case "red":
                Sounds.instance.Play("click");
                currentActive = 0;
                UpdateMachine();
                break;
            case "purple":
                Sounds.instance.Play("click");
                currentActive = 1;
                UpdateMachine();
                break;
            case "orange":
                Sounds.instance.Play("click");
                currentActive = 2;
                UpdateMachine();
                break;
            case "blue":
                Sounds.instance.Play("click");
                currentActive = 3;
                UpdateMachine();
                break;
            case "handle":
                // Handle and slider stay locked while the handle swings, so the quantities cannot
                // change between the pull and the check.
                EnableTapArea("handle",false);
                slider.Enable(false);
                Sounds.instance.Play("CashRegister");
                LeanTween.rotateZ(handle, 0f, 0.3f).setEaseInCirc().setOnComplete(() =>
                    {
                        CheckComplete();
                        LeanTween.rotateZ(handle, 50f, 0.3f).setDelay(0.35f).setEaseInCubic().setOnComplete(()=>
                            {
                                // After a failed check the handle becomes tappable again; after
                                // success it stays locked.
                                if(!isComplete)
                                    EnableTapArea("handle", true);
                            });
                    });
                break;
        }
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "machineSlider" && action == "snap")
        {
            // The level is notified of every snap, even with no flask selected. Only storing the
            // value needs a valid index.
            level.CloseupAction("UpdateMachine");
            if(currentActive == -1)
                return;
            // The snapped value becomes a count, so 0.5 gives 3. The raw value is also kept so
            // that UpdateMachine can put the slider back when this flask is selected again.
            flaskQuantity[currentActive] = GetQuantity(value);
            flaskSliderPosition[currentActive] = value;
        }
        if (component.gameObject.name == "redTarget")
        {
            component.gameObject.SetActive(false);
            flasks[0].SetActive(true);
            UpdateFlasks();
            potionsActive++;
            // Skipping becomes possible only once all four flasks have been placed.
            canSkip = (potionsActive == 4);
            EnableTapArea("red");
        }
        if (component.gameObject.name == "purpleTarget")
        {
            component.gameObject.SetActive(false);
            flasks[1].SetActive(true);
            UpdateFlasks();
            potionsActive++;
            canSkip = (potionsActive == 4);
            EnableTapArea("purple");
        }
        if (component.gameObject.name == "orangeTarget")
        {
            component.gameObject.SetActive(false);
            flasks[2].SetActive(true);
            UpdateFlasks();
            potionsActive++;
            canSkip = (potionsActive == 4);
            EnableTapArea("orange");
        }
        if (component.gameObject.name == "blueTarget")
        {
            component.gameObject.SetActive(false);
            flasks[3].SetActive(true);
            UpdateFlasks();
            potionsActive++;
            canSkip = (potionsActive == 4);
            EnableTapArea("blue");
        }
    }

    private void UpdateFlasks()
    {
        level.CloseupAction("UpdateFlasks");
    }

    private void CheckComplete()
    {
        // Fails if any quantity differs from its required value or if any flask is still inactive.
        // Failure re-enables the slider that the handle pull locked.
        if (flaskQuantity.Where((t, i) => t != flaskCorrect[i]).Any() || flasks.Any(i => !i.activeSelf))
        {
            slider.Enable(true);
            return;
        }

        if (isComplete)
            return;

        PuzzleComplete();
    }

    private void PuzzleComplete()
    {
        level.CloseupAction("FlaskFilled");
        OnComplete();
        slider.Enable(false);
        float yPos = 1.4f;
        // With setRepeat(3) and setOnCompleteOnRepeat(true) the callback runs after each pass and
        // raises the potion mask by 0.56 each time: to 1.96, then 2.52, then 3.08.
        LeanTween.moveSplineLocal(tubeMask, maskPath, 1f).setRepeat(3).setDelay(0.5f).setOnCompleteOnRepeat(true).setOnComplete(() =>
            {
                yPos += 0.56f;
                Sounds.instance.Play("Pour", 1f, true);
                LeanTween.moveLocalY(potionMask, yPos, 0.4f);
            });
        // The 4.7 s delay is longer than the 0.5 s delay, three 1 s passes and the last 0.4 s rise
        // combined, so the potion becomes usable only after pouring ends.
        Invoke("EnablePotion",4.7f);
    }

    private void EnablePotion()
    {
        potion.Enable(true);
    }

    private int GetQuantity(float value)
    {
        // Maps the slider's snap points to quantities 0 to 6 by exact comparison. Any other value
        // yields 0, the same as an empty flask.
        if (value == 0)
            return 0;
        if (value == 0.16f)
            return 1;
        if (value == 0.33f)
            return 2;
        if (value == 0.5f)
            return 3;
        if (value == 0.68f)
            return 4;
        if (value == 0.84f)
            return 5;
        if (value == 1f)
            return 6;
        return 0;
    }


    private void UpdateMachine()
    {
        // Restores the slider to the selected flask's stored value, then fades in only the
        // selected button and shows only its bar.
        slider.SetPosition(flaskSliderPosition[currentActive]);
        level.CloseupAction("UpdateMachine");
        for (int i = 0; i < buttons.Length; i++)
        {
            LeanTween.alpha(buttons[i], i == currentActive ? 1 : 0, 0.3f);
        }
        for (int i = 0; i < flaskBars.Length; i++)
        {
            flaskBars[i].SetActive(i == currentActive);
        }
    }

    public void ChangeTarget(string item)
    {
        // All targets first go back to z 0, so at most one target sits at z -10. An unmatched item
        // name leaves every target at 0.
        foreach (GameObject i in targets)
        {
            i.transform.localPosition = new Vector3(i.transform.localPosition.x, -1.6f, 0);
        }


        switch (item)
        {
            case "Level14FlaskBlue":
                targets[3].transform.localPosition = new Vector3(targets[3].transform.localPosition.x, -1.6f, -10);
                break;
            case "Level14FlaskOrange":
                targets[2].transform.localPosition = new Vector3(targets[2].transform.localPosition.x, -1.6f, -10);
                break;
            case "Level14FlaskPurple":
                targets[1].transform.localPosition = new Vector3(targets[1].transform.localPosition.x, -1.6f, -10);
                break;
            case "Level14FlaskRed":
                targets[0].transform.localPosition = new Vector3(targets[0].transform.localPosition.x, -1.6f, -10);
                break;
        }
    }

    public override void SkipPuzzle()
    {
        // Skipping blocks slider input and plays the same completion after 1 s, without changing
        // the stored quantities.
        base.SkipPuzzle();
        slider.Enable(false);
        Invoke("PuzzleComplete",1f);
    }
}
