using UnityEngine;
using UnityEngine.UI;

public class HowToPlay : BaseWindow
{
	public Text header;
	public Text body;
	public GameObject bubble;
	public GameObject bubbleLocalized;
	public GameObject bottomRectangle;
	
    public override void Init()
	{
		base.Init();	
		
		if(Language.currentLanguage != Language.DEFAULT_LANGUAGE)
		{
			bubble.SetActive(false);
			bubbleLocalized.SetActive(true);
			bottomRectangle.SetActive(false);
			
			string headerS = Language.GetText("howToPlayHeader");
			if(Language.currentLanguage == Language.ARABIC)
			{
				headerS = ArabicSupport.ArabicFixer.Fix(headerS,false,false);
			}
			
			string bodyS = Language.GetText("howToPlayText");
			if(Language.currentLanguage == Language.ARABIC)
			{
				bodyS = ArabicSupport.ArabicFixer.Fix(bodyS,false,false);
			}
			
			header.text = headerS;
			body.text = bodyS;
		}
		else
		{
			bubbleLocalized.SetActive(false);
			bubble.SetActive(true);
		}
	}
}
