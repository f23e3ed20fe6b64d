/*
 * Forwards mouse presses to its Closeup14_8 owner while enabled, and shows or hides its highlight
 * when activated.
 */
using UnityEngine;

public class ElectricCircle : BaseComponent
{
    public GameObject activeState;
    public GameObject Center;
    public int id;
    private void OnMouseDown()
    {
        if(!isEnabled)
            return;
        Sounds.instance.Play("ElectricClick");
        ((Closeup14_8)main).Clicked(this);
    }

    public void Activate(bool flag)
    {
        activeState.SetActive(flag);
    }
}
