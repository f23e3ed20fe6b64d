/*
 * Moves two papers aside on successive taps of the "paper" component. The first tap moves paper1
 * and the second moves paper2. paperCount decides which one moves.
 */
using UnityEngine;

public class Closeup7_7 : Closeup
{
    int paperCount;
    public static Closeup7_7 instance;
    public GameObject paper1;
    public GameObject paper2;

    public override void Init()
    {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "paper")
        {
            if (paperCount == 0)
            {
                MovePaper(paper1, new Vector3(-5.6f, -0.565f));
            }
            else if (paperCount == 1)
            {
                // The component is disabled on the second tap, so no third move is made.
                component.Enable(false);
                MovePaper(paper2, new Vector3(6.53f, -0.6f));
            }
        }
    }

    void MovePaper(GameObject paper, Vector3 position)
    {
        level.CloseupAction("MovePaper");
        Sounds.instance.Play("Paper", 15);
        LeanTween.moveLocal(paper, position, 0.2f).setEaseOutCirc();
        // Counted here, so both branches advance the step.
        paperCount++;
    }
}
