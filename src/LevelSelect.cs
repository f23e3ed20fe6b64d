/*
 * Drives the level-select screen: a swinging pointer moves between level markers, a thumbnail
 * strip slides with it, and in LEVELS mode the camera follows the pointer's height. Init must run
 * first; it wires the buttons, picks the first uncompleted level and applies the narrow-screen
 * layout. ScrollToLevel and JumpToLevel refresh the typed label and levelState, and levelState
 * decides whether Play opens the shop or starts the level. MenuToLevels and LevelsToMenu switch
 * modes with tweens and timed Invokes, and the scrolling, zooming and autoPlaying flags block
 * input until these finish.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections;

public class LevelSelect : MonoBehaviour {

    public enum ScreenMode{
        MENU, LEVELS, INTRO
    }
    public static LevelSelect instance;

    public ScreenMode mode;
    public GameObject world;
    public GameObject pointer;
    public GameObject inPointer;
    public GameObject train;
    public GameObject levelMenu;
    public GameObject mainMenu;
    public GameObject promo;
    public GameObject credits;
    public GameObject promoObject;
    public Text levelName;
    public Text pointerText;
    public Text playButtonText;
    public Button playButton;
    public Button frameButton;
    public Button previousLevelButton;
    public Button nextLevelButton;
    public Button backButton;
    public Button blocker;
    public Button mainMenuButton;
    public Button moreGamesButton;
    int levelState = 0; // 0 = disabled, 1 = purchase, 2 = active

    /// <summary>
    /// 1-based; it indexes levelLocations and cameraLevelPositions at currentLevel-1, so it must
    /// stay between 1 and their lengths.
    /// </summary>
    int currentLevel = 1;
    int lastCompleteLevel=0;
    bool scrollToNextLevel = false;
    /// <summary>
    /// Set while a scroll runs and after Play starts a level; Play and GoBack ignore clicks until
    /// ScrollComplete clears it.
    /// </summary>
    bool scrolling = false;
    bool zooming=false;
    public bool fromGame =false;
    public Vector2[] cameraLevelPositions;
    public Transform[] levelLocations;
    int maxLevels = 15;
    float scrollSpeed = 1.3f;
    float picScrollSpeed = 0.4f;
    public Camera scrollCamera;
    public GameObject[] lockedImages;
    float boxTargetX = -403;
    public Sprite playButtonEnabled;
    public Sprite playButtonDisabled;
    public bool showIntro = true;
    public Animator droneAnimator;
    float zoomSpeed = 0.8f;
    float showSpeed = 0.8f;
    public ExitPopup exitPopup;
    public PromoPopup promoPopup;
    public Canvas menuCanvas;
    public Intro intro;
    Vector3 velocity = Vector3.zero;
    public float smoothing = 5f;
    public Vector2 pointerOffset = new Vector2(-50,0);
    bool autoPlaying;

    string story = string.Empty;
    float textSpeed = 0.02f;
    /// <summary>
    /// x is the lowest and y the highest camera height allowed while following the pointer.
    /// </summary>
    Vector2 cameraLimit = new Vector2(-3.78f,1.03f);

    /// <summary>
    /// A second call returns at once. The start level is the one after the last completed, clamped
    /// to Model.NUMBER_OF_LEVELS: if that is 15, lastCompleteLevel 4 gives level 5 and 15 stays 15.
    /// HandleScale sets boxTargetX and cameraLimit, which later menu slides and the camera follow
    /// read.
    /// </summary>
    public void Init () {
        if (instance) return;
        instance = this;

        SetupTexts();

        playButton.onClick.AddListener(()=>{Play();});
        frameButton.onClick.AddListener(()=>{Play();});
        backButton.onClick.AddListener(()=>{GoBack();});
        previousLevelButton.onClick.AddListener(()=>{PreviousLevel();});
        nextLevelButton.onClick.AddListener(()=>{NextLevel();});
        currentLevel = Model.lastCompleteLevel + 1;
        currentLevel = Mathf.Min(currentLevel,Model.NUMBER_OF_LEVELS);
        UpdateThumbnails();

        UpdateItems();
        PullPointer();
        exitPopup.Init();
        promoPopup.Init();
        intro.Init();
        HandleScale();
        UpdatePromoState();
    }

    public void UpdatePromoState () {
        promoObject.SetActive(!Model.haveAllIn);
    }

    public void ShowPromoPopup () {
        if (!promoPopup.shown) {
            promoPopup.Show();
            promoPopup.UpdatePromo();
        }
    }

    /// <summary>
    /// narrowWidth scales 1333 by the aspect relative to Config.FULL_HD, and diff is the shortfall
    /// from 1333; elements near the edges shift inward by part of it. For narrowWidth 1200, diff is
    /// 133, so the main menu goes to x≈57.8 and the promo panel to 733-66.5=666.5.
    /// </summary>
    void HandleScale () {
        float aspect = (float)Screen.width / Screen.height;
        if (ScaleManager.screenType == ScaleManager.RatioType.Narrow) {
            float narrowWidth = aspect / Config.FULL_HD * 1333f;
            float diff = 1333f - narrowWidth;

            mainMenu.transform.localPosition = new Vector3(diff / 2.3f,0,0);
            promoObject.transform.localPosition = new Vector3(733f - diff/2f, promoObject.transform.localPosition.y, 0);
            credits.transform.localPosition = new Vector3(594f - diff/2f, credits.transform.localPosition.y, 0);
            backButton.transform.localPosition = new Vector3(594f - diff/2f, backButton.transform.localPosition.y, 0);

            cameraLimit = new Vector2(-3.14f,0.9f);
            boxTargetX = -300;
            levelMenu.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
        }
    }

    /// <summary>
    /// A shown popup is hidden only when it is not busy; a click while it is busy does nothing.
    /// </summary>
    public void ToggleExitPopup () {
        if (exitPopup.shown && !exitPopup.busy) exitPopup.Hide();
        else if (!exitPopup.shown) exitPopup.Show();
    }

    void SetupTexts () {
        levelName.font = Language.font2;
        if (!Language.isDefaultFont) {
            levelName.lineSpacing=1;
            levelName.fontSize = 26;
        }
    }

    /// <summary>
    /// State 0 disables the play button and gives it the disabled sprite, 1 labels it as a shop
    /// button and shows the level menu buttons, 2 labels it for play. The frame button copies the
    /// play button's enabled flag, so both reach Play under the same condition.
    /// </summary>
    public void UpdateItems () {
        levelState = GetLevelState();
        playButton.GetComponent<CustomButton>().Enable(levelState>0);
        playButton.gameObject.GetComponent<Image>().sprite = (levelState==0)?playButtonDisabled:playButtonEnabled;
        string text = (levelState==1)?Language.GetText("shopButton").ToUpper():Language.GetText("playButton").ToUpper();
        if (Language.currentLanguage == Language.ARABIC) text = ArabicSupport.ArabicFixer.Fix(text);
        playButtonText.text = text;
        frameButton.enabled = playButton.enabled;
        playButton.GetComponent<CustomButton>().textId = (levelState==1)?"shopButton":"playButton";
        if (levelState == 1) levelMenu.GetComponent<LevelMenu>().ShowButtons(true);
    }

    /// <summary>
    /// Purchase status outranks progress: for levels 9-10, 11-12 and 13-15 a missing pack sets
    /// locked to false, giving state 1. Otherwise the level is playable (2) when it is at most one
    /// past the last completed, else 0. With lastCompleteLevel 3, level 4 gives 2, level 5 gives 0,
    /// and level 9 without pack 1 gives 1.
    /// </summary>
    int GetLevelState () {
        bool completed = (currentLevel<=Model.lastCompleteLevel+1);
        bool locked = true;
        int state = 2;
        if (currentLevel == 9 || currentLevel == 10) {
            if (!Model.haveLevelPack1) locked = false;
        }
        if (currentLevel == 11 || currentLevel == 12) {
            if (!Model.haveLevelPack2) locked = false;
        }
        if (currentLevel == 13 || currentLevel == 14 || currentLevel == 15) {
            if (!Model.haveLevelPack3) locked = false;
        }

        if (!locked) state = 1;
        else if (!completed) state = 0;
        return state;
    }

    public void SetLevelSelectMode (){
        mode = ScreenMode.LEVELS;
        mainMenu.SetActive(false);
        promoObject.SetActive(false);
        credits.SetActive(false);
        levelMenu.SetActive(true);
        backButton.gameObject.SetActive(true);
        world.transform.localScale = new Vector3(1,1,1);
        world.transform.localPosition = new Vector3();
    }

    public void SetStartScreenMode (){
        mode = ScreenMode.MENU;
        levelMenu.SetActive(false);
        backButton.gameObject.SetActive(false);
        UpdatePromoState();
        HideLevelMenu(true);
        CameraManager.SetMenuState();
    }

    /// <summary>
    /// PullPointer and PushPointer swing the pointer endlessly, each two-second rotation starting
    /// the other on completion; only LeanTween.cancel on the pointer stops the loop, and
    /// ScrollToLevel restarts it after cancelling.
    /// </summary>
    void PullPointer () {
        LeanTween.rotateZ(pointer, 15, 2).setEaseInOutCubic().setOnComplete(PushPointer);
    }

    void PushPointer () {
        LeanTween.rotateZ(pointer, -15, 2).setEaseInOutCubic().setOnComplete(PullPointer);
    }

    /// <summary>
    /// Ignored while Main is busy or in MENU mode. Stepping back from level 1 wraps to maxLevels,
    /// 15; NextLevel wraps 15 to 1.
    /// </summary>
    void PreviousLevel () {
        if (Main.instance.busy || mode==ScreenMode.MENU) return;
        currentLevel--;
        if (currentLevel == 0) currentLevel = maxLevels;
        ScrollToLevel(currentLevel);
        Sounds.instance.Play("UIClick");
    }

    void NextLevel () {
        if (Main.instance.busy || mode==ScreenMode.MENU) return;
        currentLevel++;
        if (currentLevel == maxLevels + 1) currentLevel = 1;
        ScrollToLevel(currentLevel);
        Sounds.instance.Play("UIClick");
    }

    /// <summary>
    /// The label and levelState are updated before moving, so Play sees the new level's state at
    /// once. The instant path snaps pointer and train and leaves scrolling set; the animated path
    /// clears it through ScrollComplete after 0.8 s. Train x is (level-1)×-353: level 3 gives -706.
    /// </summary>
    void ScrollToLevel (int level, bool instant = false) {
        currentLevel = level;
        UpdateLevelInfo();
        UpdateItems();
        scrolling = true;
        ShowPointer();
        if (instant) {
            pointer.transform.position = levelLocations[currentLevel-1].position;
            train.transform.localPosition = new Vector3((currentLevel-1)*-353,0,0);
        } else {
            LeanTween.cancel(pointer);
            PullPointer();
            LeanTween.move(pointer, levelLocations[currentLevel-1].position, 0.8f).setEase(LeanTweenType.easeInOutCubic).setOnComplete(ScrollComplete);
            iTween.MoveTo(train,iTween.Hash("isLocal",true,
                                            "x",(currentLevel-1)*-353,
                                            "time",picScrollSpeed,
                                            "easeType",iTween.EaseType.easeInCubic));
        }
    }


    /// <summary>
    /// Only in LEVELS mode and not while zooming, the camera takes the pointer's y clamped to
    /// cameraLimit, with fixed x and z. With the default limit, a pointer at y=2 puts the camera at
    /// 1.03.
    /// </summary>
    void LateUpdate () {
        if (mode == ScreenMode.LEVELS && !zooming) {
            scrollCamera.gameObject.transform.position = new Vector3(CameraManager.levelCameraX,
                                                                     Mathf.Clamp(pointer.transform.position.y,cameraLimit.x,cameraLimit.y),
                                                                     -100);
        }
    }

    /// <summary>
    /// Stops the previous typing coroutine so two labels never type into the field together. Below
    /// 10 a zero is prefixed: level 7 gives "07." plus the text for key levelName7.
    /// </summary>
    void UpdateLevelInfo () {
        StopAllCoroutines();
        string text = (currentLevel<10?"0"+currentLevel.ToString():currentLevel.ToString())+"."+Language.GetText("levelName"+currentLevel);
        if (Language.currentLanguage == Language.ARABIC) text = ArabicSupport.ArabicFixer.Fix(text, false, true);
        StartCoroutine(PlayText(text));
    }

    /// <summary>
    /// One character per 0.02 s, so a 20-character label takes about 0.4 s.
    /// </summary>
    IEnumerator PlayText (string text) {
        levelName.text = string.Empty;
        story = text;
        foreach (char letter in story) {
            levelName.text += letter;
            yield return new WaitForSeconds(textSpeed);
        }
    }

    void ScrollToPosition (Vector2 targetPosition) {
        scrolling = true;
        iTween.MoveTo(scrollCamera.gameObject,
                      iTween.Hash("x",targetPosition.x,
                                  "y",targetPosition.y,
                                  "isLocal",true,
                                  "time",scrollSpeed,
                                  "easetype",iTween.EaseType.easeInOutCubic,
                                  "oncomplete","ScrollComplete",
                                  "oncompletetarget",gameObject));
    }

    /// <summary>
    /// Snaps without animation: the camera to cameraLevelPositions[level-1] and the train to its
    /// offset.
    /// </summary>
    public void JumpToLevel (int level=1) {
        currentLevel = level;
        UpdateLevelInfo();
        JumpToPosition(cameraLevelPositions[currentLevel-1]);
        ShowPointer();
        UpdateItems();
        train.transform.localPosition = new Vector3((currentLevel-1)*-353,0,0);
    }

    void JumpToPosition (Vector2 targetPosition) {
        scrollCamera.gameObject.transform.localPosition = new Vector3(targetPosition.x,targetPosition.y,-100);
    }

    /// <summary>
    /// Clears scrolling so input works again, and cancels a pending AutoPlay if the level reached
    /// needs purchase.
    /// </summary>
    public void ScrollComplete () {
        if (levelState==1) CancelInvoke("AutoPlay");
        scrolling = false;
    }

    public void ShowPointer () {
        pointer.SetActive(true);
        if (pointer.transform.localScale.x==1) return;
        iTween.ScaleTo(pointer,iTween.Hash("scale",new Vector3(1,1,1),
                                           "isLocal",true,
                                           "time",showSpeed/2f,
                                           "delay",1,
                                           "easetype",iTween.EaseType.easeOutBack));
    }

    public void HidePointer () {
        iTween.ScaleTo(pointer,iTween.Hash("scale",new Vector3(0,0,0),
                                           "isLocal",true,
                                           "time",showSpeed/2f,
                                           "delay",0.2f,
                                           "easetype",iTween.EaseType.easeInBack));
    }

    /// <summary>
    /// Refused during any transition. After entering from an unfinished game it returns to the
    /// game; otherwise it goes to the main menu.
    /// </summary>
    public void GoBack () {
        if (scrolling || Main.instance.busy || intro.running || zooming || autoPlaying) return;
        if (fromGame && !Game.levelDone) Main.instance.BackToGame();
        else LevelsToMenu();
        Sounds.instance.Play("UIClick");
    }

    /// <summary>
    /// State 1 opens the shop and leaves the screen as is. Otherwise the level starts, and
    /// scrolling is set so no further click gets through.
    /// </summary>
    void Play () {
        if (scrolling || !playButton.enabled) return;
        if (levelState == 1) {
            Main.instance.OpenWindow(WindowManager.WindowType.SHOP);
        } else {
            Main.instance.GotoGame(currentLevel);
            scrolling = true;
            autoPlaying = false;
            CancelInvoke("AutoPlay");
            HidePointer();
        }
        Sounds.instance.Play("UIClick");
    }

    internal void IntroComplete()
    {
        showIntro = false;
        MenuToLevels(false,false);
    }

    /// <summary>
    /// Resets the drone animation to its first frame and freezes it with speed 0 before returning
    /// to the menu.
    /// </summary>
    internal void OutroComplete()
    {
        droneAnimator.Play("drone",-1,0f);
        droneAnimator.speed = 0;
        Main.instance.OpenWindow(WindowManager.WindowType.MORE);
        LevelsToMenu();
    }

    /// <summary>
    /// The intro runs instead when showIntro is set and no level is complete. With scrollToNext,
    /// ScrollToNextLevel fires after 1 s and, if the current level is playable, AutoPlay after 4 s;
    /// by then levelState belongs to the next level, and ScrollComplete cancels AutoPlay if that
    /// level needs purchase. Past the last level, mode becomes INTRO, which stops the camera
    /// follow, and the outro starts after 2 s. Otherwise the menu slides in, the pointer snaps to
    /// the level and the camera scrolls to its clamped height.
    /// </summary>
    public void MenuToLevels (bool instantJumpToLevel = false, bool scrollToNext = false) {
        mainMenu.GetComponent<MainMenu>().Hide(false);
        Main.instance.location = Main.Location.LEVEL_SELECT;
        if (showIntro && Model.lastCompleteLevel==0) {
            StartIntro();
            return;
        }
        scrolling = false;
        mode = ScreenMode.LEVELS;
        if (instantJumpToLevel || scrollToNext)
            JumpToLevel(currentLevel);
        else ScrollToLevel(currentLevel);
        ZoomCamera(CameraManager.levelCameraSize,zoomSpeed,instantJumpToLevel);
        UpdateItems();
        UpdateThumbnails();
        print("levelState " + levelState);
        levelMenu.GetComponent<LevelMenu>().ShowButtons(!(scrollToNext&&levelState==2));
        if (scrollToNext) {
            int nextLevel = currentLevel + 1;
            if (nextLevel<=Model.NUMBER_OF_LEVELS) {
                Invoke("ScrollToNextLevel",1);
                if (levelState==2) {
                    Invoke("AutoPlay",4);
                    autoPlaying=true;
                }
            } else {
                HideLevelMenu(true);
                pointer.SetActive(false);
                mode = ScreenMode.INTRO;
                CameraManager.SetMenuState();
                Invoke("StartOutro",2);
                return;
            }
        }
        ShowLevelMenu(0.5f,!scrollToNext);
        ScrollToLevel(currentLevel,true);
        Vector2 lastLevelPosition = new Vector2(CameraManager.levelCameraX,
                                                Mathf.Clamp(pointer.transform.position.y,cameraLimit.x,cameraLimit.y));
        ScrollToPosition(lastLevelPosition);
    }

    /// <summary>
    /// Clears autoPlaying, then plays only if the level now shown is playable; the button is
    /// force-enabled because Play refuses a disabled one.
    /// </summary>
    void AutoPlay () {
        autoPlaying = false;
        if (levelState != 2) return;
        playButton.enabled = true;
        Play();
    }

    /// <summary>
    /// The right drone sound follows 2 s after the left and the outro dialog opens at 4.3 s;
    /// intro.running blocks GoBack meanwhile.
    /// </summary>
    void StartOutro () {
        droneAnimator.speed = 1;
        droneAnimator.enabled = true;
        PlayLeftDroneSound();
        Invoke("PlayRightDroneSound",2);
        intro.running = true;
        Invoke("StartOutroDialog",4.3f);
        GooglePlayGamesManager.UnlockAchievement(GooglePlayGamesManager.DETECTIVE);
    }

    void PlayLeftDroneSound () {
        Sounds.instance.Play("helicopter5",0.4f);
    }

    void PlayRightDroneSound () {
        Sounds.instance.Play("helicopter3",0.3f);
    }

    void StartOutroDialog () {
        intro.ShowOutro();
    }

    void StartIntro () {
        showIntro = false;
        intro.gameObject.SetActive(true);
        intro.ShowIntro();
    }

    void ScrollToNextLevel () {
        int nextLevel = currentLevel + 1;
        if (nextLevel<=Model.NUMBER_OF_LEVELS)
            ScrollToLevel(nextLevel);
    }

    /// <summary>
    /// Clearing fromGame makes a later GoBack go to the menu rather than to a game. The zoom is
    /// skipped if another is still running.
    /// </summary>
    public void LevelsToMenu () {
        fromGame = false;
        mode = ScreenMode.MENU;
        mainMenu.SetActive(true);
        UpdatePromoState();
        mainMenu.GetComponent<MainMenu>().Show(0.6f);
        HideLevelMenu();
        iTween.MoveTo(scrollCamera.gameObject,iTween.Hash("position",CameraManager.mainMenuCameraPosition,
                                                          "isLocal",true,
                                                          "time",scrollSpeed,
                                                          "easetype",iTween.EaseType.easeInOutCubic));
        ZoomCamera(CameraManager.menuCameraSize,zoomSpeed,false);
        Main.instance.location = Main.Location.NONE;
    }

    /// <summary>
    /// The menu starts off-screen at x=-890 and slides to boxTargetX after delay; the back button
    /// grows from 0.01 alongside it. Without showBackButton, the button is both hidden and
    /// disabled.
    /// </summary>
    void ShowLevelMenu (float delay, bool showBackButton=true) {
        levelMenu.SetActive(true);
        backButton.gameObject.SetActive(showBackButton);
        backButton.enabled = showBackButton;
        levelMenu.transform.localPosition = new Vector3(-890,0,0);
        iTween.MoveTo(levelMenu,iTween.Hash("position",new Vector3(boxTargetX,0,0),
                                            "isLocal",true,
                                            "time",showSpeed,
                                            "delay",delay,
                                            "easetype",iTween.EaseType.easeInOutBack));
        if (showBackButton) {
            backButton.gameObject.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
            iTween.ScaleTo(backButton.gameObject,iTween.Hash("scale",new Vector3(1,1,1),
                                                             "isLocal",true,
                                                             "time",showSpeed,
                                                             "delay",delay,
                                                             "easetype",iTween.EaseType.easeOutBack));
        }
    }

    /// <summary>
    /// The animated path slides the menu to x=-890 and shrinks the back button; the instant path
    /// moves the menu to y=-890, keeping its x, and sets the button scale directly.
    /// </summary>
    void HideLevelMenu (bool instant = false) {
        HidePointer();
        backButton.enabled = false;
        if (!instant) {
            iTween.MoveTo(levelMenu,iTween.Hash("x",-890,
                                 "isLocal",true,
                                 "time",showSpeed,
                                 "easetype",iTween.EaseType.easeInBack));
            iTween.ScaleTo(backButton.gameObject,iTween.Hash("scale",new Vector3(0.01f,0.01f,0.01f),
                                                             "isLocal",true,
                                                             "time",showSpeed,
                                                             "easetype",iTween.EaseType.easeInBack));
        } else {
            levelMenu.transform.localPosition = new Vector3(levelMenu.transform.localPosition.x,-890,0);
            backButton.transform.localScale = new Vector3(0.01f,0.01f,0.01f);
        }
    }

    /// <summary>
    /// Any call while a zoom runs does nothing, instant ones included. The tween runs on
    /// Camera.main's object and applies each step to scrollCamera through
    /// UpdateOrthographicCameraSize; a separate Invoke clears zooming after the same time.
    /// </summary>
    void ZoomCamera (float size, float time, bool instant = false) {
        if (zooming) return;
        if (instant) {
            scrollCamera.orthographicSize = size;
            return;
        }
        zooming=true;
        Invoke("ZoomComplete",time);
        iTween.ValueTo(Camera.main.gameObject,
                       iTween.Hash("from",scrollCamera.orthographicSize,
                                   "to",size,
                                   "time",time,
                                   "easetype",iTween.EaseType.easeInOutCubic,
                                   "onupdate","UpdateOrthographicCameraSize",
                                   "onupdatetarget",gameObject));
    }

    void ZoomComplete () {
        zooming = false;
    }

    public void UpdateOrthographicCameraSize (float size) {
        scrollCamera.orthographicSize = size;
    }

    /// <summary>
    /// Image k is shown when k exceeds lastCompleteLevel: with 2, images 0-2 are hidden and 3
    /// onward are shown.
    /// </summary>
    void UpdateThumbnails () {
        for (int k=0;k<lockedImages.Length;k++)
            lockedImages[k].SetActive(k>Model.lastCompleteLevel);
    }
}
