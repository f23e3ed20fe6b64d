/*
 * Drives the main closeup of the level, where each public method switches specific child objects
 * on or off to show a step's result, such as an opened kit, a fixed pipe or lit lamps. Init
 * publishes the component in the static instance field and starts a red light pulsing. Pulling the
 * chair slider fully out reports ChairPulled to the level and enables a tap area. Coordinate and
 * locked text come from callers, and UpdatePuzzle mirrors the lever scales and light states it is
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;

//  Handles main puzzle triggers
public class Closeup15_1 : Closeup
{
  //  Singleton
  public static Closeup15_1 instance;
  public Slider chair;
  public GameObject medkitClosed;
  public GameObject medkitOpened;
  public GameObject bottle;
  public GameObject bandage;
  public GameObject lid;
  public GameObject puzzlePart1;
  public GameObject puzzlePart2;
  public GameObject pipeBandage;
  public GameObject gum;
  public GameObject bagLeftOpen;
  public GameObject bagRightOpen;
  public GameObject key;
  public GameObject key2;
  public GameObject cooler;
  public GameObject coolerOpened;
  public GameObject frozenKey;
  public GameObject frozenKey2;
  public GameObject redKey;
  public GameObject[] lamps;
  public GameObject lights;
  public GameObject redLight;
  public GameObject coordinates;
  public GameObject buttonPressed;
  public GameObject smoke;
  public PressureArrow pipeArrow;
  public GameObject[] levers;
  public GameObject[] memoryLights;
  public Text Latitude;
  public Text Longtitude;
  public Text Locked;

  public override void Init()
  {
    instance = this;
    BlinkLight();
  }

  private void BlinkLight()
  {
    // The red light keeps pulsing until the first lamp is active, because this check runs at the
    // end of every cycle, so lighting lamps[0] ends the loop.
    if(lamps[0].activeSelf)
    {
      return;
    }

    // Fades the light to full alpha over half a second, then back to zero, then calls itself
    // again, giving a one-second pulse.
    LeanTween.alpha(redLight, 1f, 0.5f).setOnComplete(delegate(){
        LeanTween.alpha(redLight, 0f, 0.5f).setOnComplete(BlinkLight);
        });
  }

  public override void ComponentAction(BaseComponent component, float value, string action = "")
  {
    // Only a snap of the chair slider at its end value of 1 counts, and snaps at any other value
    // do nothing.
    if(component.gameObject.name == "chairScale" && action == "snap" && value == 1f)
    {
      component.Enable(false, true);
      RevealControls();
    }
  }

  private void RevealControls()
  {
    level.CloseupAction("ChairPulled");
    EnableTapArea("closeupBtn4", true);
  }

  public void OpenKit()
  {
    medkitClosed.SetActive(false);
    medkitOpened.SetActive(true);
    bottle.SetActive(true);
    bandage.SetActive(true);
  }

  public void OpenLid()
  {
    lid.SetActive(true);
    puzzlePart1.SetActive(true);
    puzzlePart2.SetActive(true);
  }

  public void PipeFixed()
  {
    pipeArrow.SetValue(40f);
    pipeBandage.SetActive(true);
    smoke.SetActive(false);
  }

  public void OpenLeftBag()
  {
    bagLeftOpen.SetActive(true);
    gum.SetActive(true);
  }

  public void ShowKeyprint(bool flag)
  {
    key.SetActive(flag);
  }

  public void OpenCooler(bool flag)
  {
    cooler.SetActive(!flag);
    coolerOpened.SetActive(flag);

  }

  public void OpenRightBag()
  {
    bagRightOpen.SetActive(true);
  }

  public void PutFrozenKey()
  {
    frozenKey2.SetActive(true);
  }

  public void PutRedKey()
  {
    redKey.SetActive(true);
  }

  /// <summary>
  /// The index must fall within lamps, and turning on index 0 also stops the red light pulse.
  /// </summary>
  public void TurnOnLight(int index)
  {
    lamps[index].SetActive(true);
  }
  
  public void KeysRotated()
  {
    lights.SetActive(true);
  }

  public void ShowCooridnates()
  {
    coordinates.SetActive(true);
  }

  public void UpdateCoordinates(string latitude, string longtitude)
  {
    Latitude.text = latitude;
    Longtitude.text = longtitude;
  }

  public void PressButton()
  {
    Locked.gameObject.SetActive(true);
    Latitude.gameObject.SetActive(false);
    Longtitude.gameObject.SetActive(false);
    buttonPressed.SetActive(true);
  }

  public void AssignText(string locked)
  {
    Locked.text = locked;
  }

  public void UpdatePuzzle(Vector3[] scales, bool[] bools)
  {
    // The loop runs over levers, so scales, bools and memoryLights must each hold at least
    // levers.Length entries, matched by index.
    for(int i = 0; i < levers.Length; i++)
    {
      levers[i].transform.localScale = scales[i];
      memoryLights[i].SetActive(bools[i]);
    }
  }

  public void ShowFrozenKey()
  {
    key2.SetActive(true);
  }
}
