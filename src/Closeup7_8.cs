/*
 * Runs the robot repair scene. The bottle and the chips each clear themselves on a tap. When both
 * are gone, the heart target is enabled. Placing the heart or the arm shows that item, hides its
 * target and tells the level "<name>Placed". TaskComplete then starts the arm animation and shows
 * the head. After half a second, the robot lid slides open. Once the slide ends, the cutscene
 * stops and the puzzle piece is enabled.
 */
using UnityEngine;

public class Closeup7_8 : Closeup
{
    public static Closeup7_8 instance;

    public GameObject bottle;
    public GameObject heart;
    public GameObject robotLid;
    public GameObject bag;
    public GameObject arm;

    public UseTarget heartTarget;
    public Character robot;
    public GameObject robotHead;
    public Interactable puzzlePiece;
    /// <summary>
    /// Counts the removed items. The heart target is enabled only when the count is exactly 2.
    /// </summary>
    int itemsRemoved;

    public override void Init()
    {
        instance = this;
    }

    public override void ComponentAction(BaseComponent component, float value, string action = "")
    {
        if (component.gameObject.name == "heartTarget")
        {
            PlaceItem(heart, component);
        }

        if(component.gameObject.name == "armTarget")
        {
            PlaceItem(arm, component);
        }

        if (component.gameObject.name == "puzzle")
        {
            robot.Hide();
            robot.SetState(2, false);
        }

        if (component.gameObject.name == "bottle" || component.gameObject.name == "chips")
        {
           if(action == "tapped")
            {
                // Disabling the item after its tap keeps it from being counted twice.
                component.Enable(false);
                level.CloseupAction(component.gameObject.name + "Removed");
                itemsRemoved++;

                if(itemsRemoved == 2)
                {
                    heartTarget.Enable();
                }
            }
        }
    }

    void PlaceItem(GameObject item, BaseComponent useTarget)
    {
        level.CloseupAction(item.gameObject.name + "Placed");
        item.SetActive(true);
        useTarget.Enable(false);
        useTarget.gameObject.SetActive(false);
    }

    public void TaskComplete()
    {
        arm.GetComponent<Animator>().enabled = true;
        robotHead.SetActive(true);
        robot.SetState(1, false);
        Invoke("GivePuzzlePiece", 0.5f);
    }

    private void EnableItem()
    {
        robot.Say();
        level.StopCutScene();
        puzzlePiece.Enable();
    }

    private void GivePuzzlePiece()
    {
        // The collider is turned on before the lid slides, and the piece itself is enabled only
        // when the slide ends.
        puzzlePiece.gameObject.GetComponent<BoxCollider2D>().enabled = true;
        Sounds.instance.Play("metalDragging3");
        LeanTween.moveLocal(robotLid, new Vector3(0.28f, -0.48f), 0.4f).setOnComplete(EnableItem).setEase(LeanTweenType.easeInCirc);
    }
}
