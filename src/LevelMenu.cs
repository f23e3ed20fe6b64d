/*
 * Shows or hides the play button and arrows, and enables or disables the thumbnail button, all
 * from one flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelMenu : MonoBehaviour {

    public GameObject playButton;
    public GameObject arrows;
    public Button thumbnailButton;

    public void ShowButtons(bool flag = true)
    {
        playButton.SetActive(flag);
        arrows.SetActive(flag);
        thumbnailButton.enabled = flag;
    }
}
