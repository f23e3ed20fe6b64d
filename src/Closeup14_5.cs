using UnityEngine;

public class Closeup14_5 : Closeup
{
	
	/// <summary>
	/// Set by Init, so it stays null until this closeup's Init has run.
	/// </summary>
	public static	Closeup14_5		instance;

	override public void Init()
	{
		instance = this;
	}

	public	GameObject              table;
	public	GameObject              door1;
	public	GameObject              door2;

    public	GameObject              pcDoor;
    public	GameObject              potion;
    public	GameObject              shaftdoor;
	public	GameObject              filledFlask;
    	
	/// <summary>
	/// Swaps the active tap area from closeupBtn9 to closeupBtn6, hides both doors and shows the
	/// table, then enables the key and red flask on it.
	/// </summary>
	public void		ShowTable()
	{
		EnableTapArea("closeupBtn9", false);
		EnableTapArea("closeupBtn6", true);

		table.SetActive(true);
    	door1.SetActive(false);
    	door2.SetActive(false);

    	key.Enable(true, true);
    	redFlask.Enable(true, true);
	}

    public	Slider					slider;
    public 	GameObject[]			flasks;
    public 	GameObject[]			buttons;
    public 	GameObject[]			flaskBars;

    public	Interactable			redFlask;
    public	Interactable			key;

    /// <summary>
    /// Copies each puzzle flask's active state by index, so puzzleFlasks must hold at least as many
    /// entries as flasks.
    /// </summary>
    public 	void 					UpdateFlasks(GameObject[] puzzleFlasks)
    {
        for (int i=0;i<flasks.Length;i++)
        {
            flasks[i].SetActive(puzzleFlasks[i].activeSelf);
        }
    }

    public 	void 					OpenCase()
    {
        pcDoor.SetActive(true);
    }

    public 	void 					OpenShaft()
    {
        shaftdoor.SetActive(false);
    }

  	public 	void 					PutPotion()
    {
        potion.SetActive(true);
    }

    public	void 					FillFlask()
    {
    	filledFlask.SetActive(true);
    }

    /// <summary>
    /// Only the button and bar whose index equals currentActive stay visible; for example 1 shows
    /// buttons[1] and flaskBars[1], while an out-of-range value hides all.
    /// </summary>
    public	void					UpdateMachine(int currentActive, float[] flasksSliderPosition)
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].SetActive(i == currentActive);
        }

        for (int i = 0; i < flaskBars.Length; i++)
        {
            flaskBars[i].SetActive(i == currentActive);
        }
    }

    public	void					UpdateSlider(float sliderProgress)
    {
    	// Vector3.Lerp clamps progress to 0..1, so 0 gives startPosition, 1 endPosition and 0.5
    	// the midpoint.
    	slider.transform.localPosition = Vector3.Lerp(slider.startPosition, slider.endPosition, sliderProgress);
    }

    public	GameObject  glassScreen;

	public	void 		ShowGlass(bool flag)
	{
		glassScreen.SetActive(flag);
	} 
   
}
