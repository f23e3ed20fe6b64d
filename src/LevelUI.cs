/*
 * Holds the in-level interface: back, level-options and help buttons, the hint arrow and the
 * message box. Init registers the singleton, sends the level button to the options window and the
 * help button to the hints window, hides the arrow and adapts the layout to the screen type. Other
 * code then calls it to show or hide these pieces.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelUI:MonoBehaviour {

    public static LevelUI instance;
    public GameObject backButton;
    public GameObject levelButton;
    public GameObject helpButton;
	public GameObject inventory;
    public HintArrow hintArrow;
    public TextBox textBox;
    public AttractAttention helpButtonScript;

    /// <summary>
    /// Sets instance on every call, so the last initialized LevelUI is the one other code reaches.
    /// </summary>
    public void Init () {
        instance = this;

        textBox.Init();
        levelButton.GetComponent<Button>().onClick.AddListener(()=>{ShowOptions();});
        helpButton.GetComponent<Button>().onClick.AddListener(()=>{OpenHints();});

        HideHintArrow();
        HandleScale();
    }

    public void PromoteHelpButton () {
        helpButton.GetComponent<AttractAttention>().Attract(0.5f);
    }

    /// <summary>
    /// HD only resizes the text box. Narrow also shrinks and moves the box and the buttons, and
    /// places the inventory at 666.5 plus half of narrowWidth: for narrowWidth 1200 that is
    /// x=1266.5. The level button's negative x scale mirrors it. Other screen types keep the layout
    /// they already have.
    /// </summary>
    void HandleScale () {
        switch(ScaleManager.screenType) {
            case ScaleManager.RatioType.HD:
                textBox.background.GetComponent<RectTransform>().sizeDelta = new Vector2(738,135);
                textBox.textfield.GetComponent<RectTransform>().sizeDelta = new Vector2(669.49f,90.43f);
                break;
            case ScaleManager.RatioType.Narrow:
				float aspect = (float)Screen.width/Screen.height;
				float narrowWidth = aspect/Config.FULL_HD*1333f;
                textBox.background.GetComponent<RectTransform>().sizeDelta = new Vector2(600,135);
                textBox.textfield.GetComponent<RectTransform>().sizeDelta = new Vector2(538,90.43f);
				textBox.transform.localPosition = new Vector3(-100,10,0);
				textBox.transform.localScale = new Vector3(0.88f,0.88f,0.88f);
				inventory.transform.localPosition = new Vector3(666.5f + narrowWidth/2f,0,0);
				levelButton.transform.localPosition = new Vector3(-62,-692f,0);
                levelButton.transform.localScale = new Vector3(-0.9f,0.9f,1);
				helpButton.transform.localPosition = new Vector3(-175,-692f,0);
				helpButton.transform.localScale = new Vector3(0.9f,0.9f,1);
				backButton.transform.localPosition = new Vector3(230,-692f,0);
				backButton.transform.localScale = new Vector3(0.9f,0.9f,1);
                break;
        }
    }

    /// <summary>
    /// Activates and re-enables the help button, then grows it to full scale over 0.4 s.
    /// </summary>
    public void ShowHelpButton () {
        helpButton.SetActive(true);
        helpButton.GetComponent<Button>().enabled = true;
        iTween.ScaleTo(helpButton,iTween.Hash("scale",new Vector3(1,1,1),
                                              "isLocal",true,
                                              "time",0.4f,
                                              "easetype",iTween.EaseType.easeOutBack));
    }

    /// <summary>
    /// Disables clicks at once and shrinks the button to 0.01 without deactivating it, so
    /// ShowHelpButton can grow it back.
    /// </summary>
    public void HideHelpButton () {
        helpButton.GetComponent<Button>().enabled = false;
        iTween.ScaleTo(helpButton,iTween.Hash("scale",new Vector3(0.01f,0.01f,0.01f),
                                              "isLocal",true,
                                              "time",0.4f,
                                              "easetype",iTween.EaseType.easeInBack));
    }

    public void OpenHints () {
        Hints.UpdateHintsList();
        Main.instance.OpenWindow(WindowManager.WindowType.HINTS,true);
        Sounds.instance.Play("UIClick");
    }

    public void ShowTestHint () {
        Hints.UpdateHintsList();
        Hints.ShowHint();
    }

    /// <summary>
    /// A null target hides the arrow; otherwise the target's world position goes through
    /// Utils.WorldToCanvasPosition and the result is passed to the Vector3 overload.
    /// </summary>
    public void ShowHintArrow (Transform target) {
        if (target == null) {
            HideHintArrow();
            return;
        }
        Vector3 position = Utils.WorldToCanvasPosition(target.position,null);
        ShowHintArrow(position);
    }

    public void ShowHintArrow (GameObject target) {
        if (target == null) {
            HideHintArrow();
            return;
        }
		Vector3 position = Utils.WorldToCanvasPosition(target.transform.position,null);
        ShowHintArrow(position);
    }

    public void ShowHintArrow (Vector3 position) {
        if (transform == null) {
            HideHintArrow();
            return;
        }
        hintArrow.gameObject.SetActive(true);
        hintArrow.gameObject.transform.position = position;
    }

    public void HideHintArrow () {
		hintArrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Null text is ignored. On narrow screens the box is put back at the narrow-layout position
    /// from HandleScale after each Show.
    /// </summary>
    public void DisplayMessage (string text, float delay = 0) {

        if (text!=null) {
            textBox.Show(text,delay);
            if (ScaleManager.screenType == ScaleManager.RatioType.Narrow) {
                textBox.transform.localPosition = new Vector3(-100,10,0);
            }
        }
    }

    public void HideMessage () {
        textBox.Hide();
    }

    public void ShowOptions () {
        Main.instance.OpenWindow(WindowManager.WindowType.OPTIONS,true);
        Sounds.instance.Play("UIClick");
    }

    public void Show () {
        gameObject.SetActive(true);
    }

    public void Hide () {
        gameObject.SetActive(false);
    }

    void GotoStartScreen () {
        Game.instance.FromGameToLevelSelect(false);
    }
    void ToggleLevel () {
        Game.instance.LevelComplete();
    }

    /// <summary>
    /// With attractAttention, the animation plays on whichever component is assigned to
    /// helpButtonScript, not on the back button object.
    /// </summary>
    public void ShowBackButton (bool attractAttention=false) {
        backButton.SetActive(true);
        if(attractAttention)helpButtonScript.Attract(0.4f);
    }

    /// <summary>
    /// Forwards to Level.instance.GoBack.
    /// </summary>
    public void BackButtonClicked () {
        Level.instance.GoBack();
    }

    public void HideBackButton () {
        backButton.SetActive(false);
    }

    internal void DeactivateHint()
    {
		hintArrow.Hide();
    }

    public void HandleCameraChange () {
        textBox.Cancel();
    }
}
