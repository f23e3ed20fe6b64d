/*
 * Drives a computer inside a locked case. Placing the key and then using the unlock spot turns the
 * key and drops the case, which enables the keyboard tap areas. Separately, ChargeComputer fills
 * the battery, and the red battery blinks until then. Once the computer is on, the arrow keys move
 * a highlight over eight main entries laid out as two columns of four. Enter opens a two-row inner
 * screen for the chosen entry, and only inner entry 6 completes the puzzle. currentText and
 * maxText are shared by both screens and are reset whenever the screen changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Closeup14_7 : Closeup {

	public static Closeup14_7 instance;
	public GameObject key;
	public GameObject openedCase;
	public GameObject redBattery;
	public GameObject greenBattery;
	public GameObject batteryMask;
	public GameObject mainScreen;
	public GameObject title;
	public GameObject inner;
	public Text back;
	public Vector3 selectOffset;
	public Text[] texts;
	public Text[] innerTexts;
	public GameObject selector;
	public Tappable unlock;
	private int currentText;
	/// <summary>
	/// Highest selectable index: 7 on the main screen and 1 on the inner screen. Left and right
	/// work only while it is at least 4, which means only on the main screen.
	/// </summary>
	private int maxText = 7;
	private bool pcCharged;
	private bool keyboardUnlocked;
	private bool pcTurnedOn;
	private bool puzzleCompleted;
	/// <summary>
	/// The two rows of the inner screen. Row 0 is always the back entry, and Enter sets row 1 to
	/// the inner text of the chosen main entry.
	/// </summary>
	public Text[] innerTextsCurrent = new Text[2];

	public override void Init(){
		instance = this;
		innerTextsCurrent[0] = back;
		BlinkBattery();
	}

	/// <summary>
	/// Fades the red battery out and back in, then restarts itself from the last callback.
	/// pcCharged is checked only between cycles, so a cycle already running still finishes.
	/// </summary>
	private void BlinkBattery(){
		if(pcCharged)
			return;
		LeanTween.alpha(redBattery, 0f, 0.3f).setEaseInCirc().setDelay(0.3f).setOnComplete(()=>{
			LeanTween.alpha(redBattery, 1f, 0.3f).setEaseInCirc().setDelay(0.3f).setOnComplete(BlinkBattery);
		});
	}

    public override void Tapped(string tapId) {
        switch (tapId) {
            case "on":
                Sounds.instance.Play("ClickDistinct", 1f, true);
                if (pcTurnedOn || !pcCharged) 
                    return;
                TurnOnComputer(true);
                break;
            case "down":
                Sounds.instance.Play("ClickDistinct", 1f, true);
                if (!pcTurnedOn)
                    return;
                Down();
                break;
            case "up":
                Sounds.instance.Play("ClickDistinct", 1f, true);
                if (!pcTurnedOn)
                    return;
                Up();
                break;
            case "left":
                Sounds.instance.Play("ClickDistinct", 1f, true);
                if (!pcTurnedOn || maxText < 4)
                    return;
                Side();
                break;
            case "right":
                Sounds.instance.Play("ClickDistinct", 1f, true);
                if (!pcTurnedOn || maxText < 4)
                    return;
                Side();
                break;
            case "off":
                Sounds.instance.Play("ClickDistinct", 1f, true);
                if (!pcTurnedOn)
                    return;
                TurnOnComputer(false);
                break;
            case "enter":
                Sounds.instance.Play("ClickDistinct", 1f, true);
                if (!pcTurnedOn)
                    return;
                Enter();
                break;

        }
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "keyTarget")
        {
            component.Enable(false);
            PutInKey();
        }
        if (component.gameObject.name == "unlock")
        {
            component.Enable(false);
            Unlock();
        }
    }

    private void Side(){
		Select(texts[currentText], false);
        // Jumps to the same row in the other column, so 2 becomes 6 and 5 becomes 1.
        if (currentText <= 3) {
            currentText += 4;
        }
        else if (currentText > 3)
        {
            currentText -= 4;
        }
        
        Select(texts[currentText], true);
		ChangeSelectorPosition();
	}

	private void ChangeSelectorPosition(){
		// Positions always come from the main texts. On the inner screen, rows 0 and 1 therefore
		// take the places of main entries 0 and 1.
		selector.transform.position = texts[currentText].transform.position + selectOffset;
	}

    private void Up()
    {
        if (currentText - 1 < 0)
            return;
        // On the inner screen the highlight moves over innerTextsCurrent instead of the main
        // texts.
        Select(mainScreen.activeSelf ? texts[currentText] : innerTextsCurrent[currentText], false);
        currentText--;
        Select(mainScreen.activeSelf ? texts[currentText] : innerTextsCurrent[currentText], true);
        ChangeSelectorPosition();
    }

    private void Down()
    {
        if (currentText + 1 > maxText)
            return;
        Select(mainScreen.activeSelf ? texts[currentText] : innerTextsCurrent[currentText], false);
        currentText++;
        Select(mainScreen.activeSelf ? texts[currentText] : innerTextsCurrent[currentText], true);
        ChangeSelectorPosition();
    }

    private void Select(Text text, bool selected)
    {
        text.color = selected ? new Color(0.236f, 0.255f, 0.425f) : new Color(1f, 0.975f, 0f);
    }

	private void TurnOnComputer(bool flag){
		if(flag)
			Restart();
		greenBattery.SetActive(!flag);
		mainScreen.SetActive(flag);
		inner.SetActive(false);
		title.SetActive(flag);
		selector.SetActive(flag);
		pcTurnedOn = flag;
	}

    /// <summary>
    /// Clears the highlight on the current main entry and on the back row before selecting entry 0,
    /// so no old highlight survives a power cycle or a return from the inner screen.
    /// </summary>
    private void Restart() {
		maxText = 7;
        Select(texts[currentText], false);
        Select(innerTextsCurrent[0], false);
        currentText = 0;
        Select(texts[currentText], true);
        ChangeSelectorPosition();
    }

    private void Enter() {
        if (mainScreen.activeSelf) {
            mainScreen.SetActive(false);
            Select(texts[currentText], false);
            foreach (Text t in innerTexts) {
                // Only the inner text at the chosen entry's index stays visible; the main and
                // inner lists are matched by index.
                t.gameObject.SetActive(t == innerTexts[currentText]);
            }
            innerTextsCurrent[1] = innerTexts[currentText];
			maxText = 1;
            // The selection starts on the entry row, not on back.
            currentText = 1;
            Select(innerTextsCurrent[currentText], true);
            ChangeSelectorPosition();
            inner.SetActive(true);
        }
        else {
            // Back resets currentText to 0, so the next check cannot also run DoAction on the same
            // press.
            if (currentText == 0)
                Back();
            if (currentText == 1)
                DoAction();
        }
    }

	private void Back(){
		Select(back,false);
		inner.SetActive(false);
		mainScreen.SetActive(true);
		Restart();
	}

	private void DoAction(){
		// Only the inner text at index 6 has an effect. puzzleCompleted stops a second Enter from
		// completing the puzzle again.
		if(innerTextsCurrent[1] == innerTexts[6]){
			if(puzzleCompleted)
				return;
			innerTextsCurrent[1].text = "-OPENED";
			PuzzleComplete();
		}
	}

	private void PutInKey(){
		level.CloseupAction("KeyPut");
		key.SetActive(true);
		unlock.Enable(true);
	}

	private void Unlock(){
		level.CloseupAction("CaseUnlocked");
		LeanTween.rotateAroundLocal(key, new Vector3(0f,0f,1f), 360f, 1f).setEaseOutBack().setOnComplete(OpenCase);
	}

	private void OpenCase(){
		Sounds.instance.Play("unlockDoor");
		LeanTween.moveLocalY(openedCase, -5.3f, 0.4f).setDelay(0.3f).setOnStart(()=>{
			Sounds.instance.Play();
		}).setEaseInCirc().setOnComplete(EnableKeyBoard);
    }

	private void EnableKeyBoard(){
		keyboardUnlocked = true;
		// Both this and the charge callback compute canSkip, because either the case or the
		// battery may finish first.
		canSkip = keyboardUnlocked && pcCharged;
		EnableTapArea("on");
		EnableTapArea("off");        
		EnableTapArea("right");
		EnableTapArea("down");
		EnableTapArea("up");
		EnableTapArea("left");        
		EnableTapArea("enter");
	}

    public void ChargeComputer(){
		Sounds.instance.Play("chargePc");
        // pcCharged is set only after the 1.5 s delay and the 0.8 s slide, so the on key does
        // nothing until then.
        LeanTween.moveLocalX(batteryMask, -2.29f, 0.8f)
            .setEaseInOutCirc().setDelay(1.5f).setOnComplete(()=>{
			    pcCharged = true;
			    redBattery.SetActive(false);
				canSkip = keyboardUnlocked && pcCharged;
		});
    }

	private void PuzzleComplete(){
		puzzleCompleted = true;
		OnComplete();
		level.CloseupAction("ShaftOpened");
	}

	public override void SkipPuzzle(){
		base.SkipPuzzle();
		Invoke("FinishPuzzle",0.7f);
	}

	private void FinishPuzzle(){
		// Forces the winning entry into row 1 so that DoAction completes as if it had been chosen,
		// then powers the screen off.
		innerTextsCurrent[1] = innerTexts[6];
		DoAction();
		TurnOnComputer(false);
	}
}
