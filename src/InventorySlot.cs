/*
 * Tooltip for one inventory slot. Show creates the wide or narrow prefab beside the slot once,
 * fills in the localized item name and queues DoShow. DoShow slides the tooltip in and schedules
 * Hide after Config.TOOLTIP_STAY, and Hide slides it back out and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour {    

    public RectTransform info;
    public RectTransform prefabWide;
    public RectTransform prefabNarrow;
    public Text infoText;

    public void Show(string item, float delay = 0f)
    {
        if (info == null)
        {
            // Created only once and kept; the first sibling is drawn behind the others.
            RectTransform prefab = (ScaleManager.screenType == ScaleManager.RatioType.Narrow) ? prefabNarrow : prefabWide;
            info = Instantiate(prefab, this.transform.parent);

            info.transform.localPosition = new Vector2(info.transform.localPosition.x, this.transform.localPosition.y);
            info.transform.SetAsFirstSibling();

            infoText = info.GetComponentInChildren<Text>();
        }        

        string text = Language.GetText(Language.FirstLetterToLower(item));
        if (Language.currentLanguage == Language.ARABIC)
        {
            text = ArabicSupport.ArabicFixer.Fix(text, false, false);
        }

        // When no text is found, nothing is shown.
        if (text == null || text == string.Empty) return;

        infoText.text = text;

        Invoke("DoShow", delay);
    }

    private void DoShow()
    {
        Activate();

        float width = infoText.preferredWidth;

        if (ScaleManager.screenType == ScaleManager.RatioType.Narrow)
        {
            info.transform.position = this.gameObject.transform.position;            
            LeanTween.moveLocalY(info.gameObject, -605, 0.2f).setEaseOutBack();
        }
        else
        {
            // The target depends on the text width: a width of 120 gives x = 245. Hide sends it
            // back to 445.
            LeanTween.moveX(info, 365 - width, 0.2f).setEaseOutBack();
        }

        Invoke("Hide", Config.TOOLTIP_STAY);
    }

    public void Activate()
    {
        if (info != null)
        {
            info.gameObject.SetActive(true);
        }
    }

    public void Deactivate()
    {
        if (info != null)
        {
            info.gameObject.SetActive(false);
        }
    }


    public void Hide()
    {
        // Cancels any pending DoShow as well as the pending Hide. It expects info to exist
        // already.
        CancelInvoke();

        if (ScaleManager.screenType == ScaleManager.RatioType.Narrow)
        {
            LeanTween.moveLocalY(info.gameObject, -690, 0.2f).setEaseInBack().setOnComplete(Deactivate);
        }
        else
        {
            LeanTween.moveX(info, 445, 0.2f).setEaseInBack().setOnComplete(Deactivate);
        }
    }

    public void CancelShow()
    {
        CancelInvoke("DoShow");
    }
}
