/*
 * Toggles this object's active state after a delay, then every 0.3 seconds, until blinkMax toggles
 * are done or forever when looping; Stop cancels the pending toggle.
 */
using UnityEngine;

//  Handles making objects blink at users
public class Blink : MonoBehaviour
{
  public int blinkMax = 6;
  private int blinkTimes;
  private bool loop;

  public void Activate(float delay = 0, bool loopForever = false)
  {
    blinkTimes = 0;
    loop = loopForever;
    Invoke("BlinkObject", delay);
  }

  private void BlinkObject()
  {
    gameObject.SetActive(!gameObject.activeSelf);
    blinkTimes++;

    if(loop || blinkTimes < blinkMax)
    {
      Invoke("BlinkObject", 0.3f);
    }
  }

  public void Stop()
  {
    CancelInvoke("BlinkObject");
  }
}
