/*
 * Shows one screen at a time by hiding the current screen and activating the next, wrapping to the
 * first, then reschedules itself after a random 0.8 to 4 second delay.
 */
using UnityEngine;

//  Cycles through tv screens at random intervals
public class TvSceenShifter : MonoBehaviour
{
  public GameObject[] screens;
  private int currentScreen;

  void Start()
  {
    Shift();
  }

  private void Shift()
  {
    screens[currentScreen].SetActive(false);
    currentScreen++;

    if(currentScreen >= screens.Length)
    {
      currentScreen = 0;
    }

    screens[currentScreen].SetActive(true);

    float delay = Random.Range(0.8f, 4f);
    Invoke("Shift", delay);
  }
}
