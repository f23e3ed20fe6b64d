using UnityEngine;
using UnityEngine.UI;

public class HintsWindow : BaseWindow
{
	public static HintsWindow instance;

	public Text hintCountText;
	public Text stuckText;
	public Text wisdomText;
	public Text getMoreHintsText;

	public Text hintPointsText;
	public Text skipPointsText;
	public Text adPointsText;
	public Text noAds;

	public CustomButton hintButton;
	public CustomButton skipButton;
	public CustomButton videoButton;
	public CustomButton buyButton;

	public GameObject upperHolder;
	public GameObject lowerHolder;
	
	public GameObject noAdsPopup;
	public Image disabler;
	float blockerAlpha;
	float targetBlockerAlpha;
	
	public bool busy;

	public override void Init()
	{
		base.Init();

		instance = this;
		stuckText.text = 		(Language.currentLanguage == Language.ARABIC)? ArabicSupport.ArabicFixer.Fix(Language.GetText("stuck")    , false, false): Language.GetText("stuck");
		wisdomText.text =       (Language.currentLanguage == Language.ARABIC)? ArabicSupport.ArabicFixer.Fix(Language.GetText("freshWisdom")	, false, false): Language.GetText("freshWisdom");
		getMoreHintsText.text = (Language.currentLanguage == Language.ARABIC)? ArabicSupport.ArabicFixer.Fix(Language.GetText("getMoreHints"), false, false): Language.GetText("getMoreHints");
		noAds.text =            (Language.currentLanguage == Language.ARABIC)? ArabicSupport.ArabicFixer.Fix(Language.GetText("noAvailableAds"), false, false) : Language.GetText("noAvailableAds");

		hintPointsText.text = "-" + Config.hintPointsForShowHint;
		skipPointsText.text = "-" + Config.hintPointsForPuzzleSkip;
		adPointsText.text = "+" + Config.hintPointsPerRewardedVideo;
		
		disabler.gameObject.SetActive(false);
		noAdsPopup.SetActive(false);
	}

	public void ShowNoAds()
	{
		noAdsPopup.SetActive(true);
	}

	public void HideNoAds()
	{
		noAdsPopup.SetActive(false);
	}

	public override void Open()
	{
		UpdateControls();
		disabler.gameObject.SetActive(false);
		lowerHolder.transform.localPosition = Vector3.zero;
		busy = false;
	}

	public void UpdateControls()
	{
		string hintsCount = Hints.hintsPoints < 5000 ? Hints.hintsPoints.ToString() : "∞";
		string hintsText = Language.GetText("hintsLeft");
        if (Language.currentLanguage == Language.ARABIC)
        {
            hintsText = ArabicSupport.ArabicFixer.Fix(hintsText,false,false);
        }
        hintCountText.text = hintsCount + " " + hintsText;
		
		if (Language.currentLanguage == Language.KOREAN)
		{
			hintCountText.text = hintsText + " " + hintsCount + Language.GetText("hintsLeft2");
		}
		
		bool infinitePoints = Hints.hintsPoints >= 5000;
		
		hintButton.Enable(CanShowHint());
		buyButton.Enable(!infinitePoints);
		videoButton.Enable(!infinitePoints);
		skipButton.Enable(Hints.canSkipPuzzle);
	}

	bool CanShowHint()
	{
		return Hints.availableHints.Count > 0 || Hints.skippablePuzzles.Count > 0;
	}

	public void ShowHint()
	{
		if(Hints.hintsPoints >= Config.hintPointsForShowHint)
		{
			Hints.ShowHint();
			GoBack();
		}
		else
		{
			OpenMoreHintsPopup();
		}
	}

	void Update()
	{
		blockerAlpha += (targetBlockerAlpha - blockerAlpha) / 8f;
		blockerAlpha = System.Math.Abs(targetBlockerAlpha - blockerAlpha) < 0.02? targetBlockerAlpha: blockerAlpha;
		
		Utils.SetGameObjectAlpha(disabler.gameObject, blockerAlpha);
	}

	void OpenMoreHintsPopup()
	{
		disabler.gameObject.SetActive(true);

		targetBlockerAlpha = 0.7f;
		blockerAlpha = 0f;
		Utils.SetGameObjectAlpha(disabler.gameObject, blockerAlpha);
		
		LeanTween.moveLocalY(lowerHolder, 185, 0.4f).setEase(LeanTweenType.easeOutCubic);
	}

	public void HideMoreHintsPopup()
	{
		if(busy)
			return;
		
		LeanTween.moveLocalY(lowerHolder, 0, 0.4f).setOnComplete(RemoveDisabler).setEase(LeanTweenType.easeOutCubic);
		targetBlockerAlpha = 0;
		busy = true;
	}

	void RemoveDisabler()
	{
		disabler.gameObject.SetActive(false);
		busy = false;
	}

	public void SkipPuzzle()
	{
		if(Hints.hintsPoints >= Config.hintPointsForPuzzleSkip)
		{
			Hints.SkipPuzzle();
			GoBack();
		}
		else
		{
			OpenMoreHintsPopup();
		}
	}

	public void WatchVideo()
	{
		if(!videoButton.button.enabled)
			return;
		
		if(Ads.AdAvailable())
		{
			Ads.ShowRewardedVideoAd();
		}
		else
		{
			ShowNoAds();
		}
		
		HideMoreHintsPopup();
	}

	public void HintRewarded()
	{
		UpdateControls();
	}

	public void BuyHints()
	{
		Main.instance.OpenWindow(WindowManager.WindowType.SHOP, false);
		HideMoreHintsPopup();
	}
}
