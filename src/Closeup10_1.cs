/*
 * Drives a stage closeup by turning events from the rope, the right curtain and the singer targets
 * into named level actions. Public methods change which sprites and objects show as the scene
 * moves on: cutting the sack rope, choosing the singer's target for the held item, screaming, and
 * revealing the gear. The first item given to the singer sets the happy state, and every later
 * item sets the singing state. Init stores the static instance used by other code.
 */
using UnityEngine;

public class Closeup10_1 : Closeup {

	public static Closeup10_1 instance;
	public GameObject platform;
	public GameObject rope;
	public GameObject sack;
	public GameObject sackShadow;
	public GameObject mouth;
	public GameObject mouth2;
	public GameObject projector;
	public Interactable gear;
	public GameObject dog;
	public GameObject ladyHandRight;
	public GameObject ladyHandLeft1;
	public GameObject ladyHandLeft2;
	public GameObject ladyHandLeftRaised;
	public GameObject eyebrows;
	public GameObject arrow;
	public GameObject arrowCupid;
	public GameObject sackRope;
	public Material redNote;
	public Character woman;
	public Slider curtain;

	public GameObject singerTargetMeat;
	public GameObject singerTargetEgg;

	public Animator tail;

	/// <summary>
	/// Cleared by SetHappyState, so only the first singer-target event takes the happy branch.
	/// </summary>
	bool firstItem = true;

	public override void Init () {
		instance = this;
	}

	public override void ComponentAction(BaseComponent component, float value, string action = ""){
		if(component.gameObject.name == "rope"){
			// Cutting the rope reports the curtain as opened before reporting the rope cut.
			level.CloseupAction("CurtainOpened");
			level.CloseupAction("RopeCut");
			Sounds.instance.Play("scissors2", 7f, false, false);
		}
		if(component.gameObject.name == "curtainRight" && action == "snap"){
			// A snap value of 0 means open and 1 means closed; any other value sends nothing.
			if(value == 0){
             	level.CloseupAction("CurtainOpened");
            }
			else if(value == 1){
				level.CloseupAction("CurtainClosed");
			}
		}
		// A substring match, so both singerTargetMeat and singerTargetEgg go through this branch.
		if(component.gameObject.name.Contains("singerTarget")){
			if(firstItem){
				SetHappyState();
			}
			else {
				SetSingingState();
			}
		}
	}

	void SetHappyState(){
		level.CloseupAction("SetHappyState");
		firstItem = false;
		mouth.transform.localScale = new Vector3(1f,1f,1f);
	}

	void SetSingingState(){
		level.CloseupAction("SetSingingState");
		woman.SetState(1);
	}

	public void CutRope(){
		// Resets the curtain to its start and position 0, then reparents the rope and sack to this
		// closeup so they stop following the disabled sackRope animation. The sack drops to a
		// fixed y and tilts 25 degrees.
		curtain.transform.localPosition = curtain.startPosition;
		curtain.SetPosition(0f);
		sackRope.GetComponent<Animator>().enabled = false;
		rope.transform.parent = transform;
		sack.transform.parent = transform;
		platform.SetActive(true);
		rope.SetActive(false);
		sackShadow.SetActive(true);
		sack.transform.localPosition = new Vector3(sack.transform.localPosition.x, -2.46f, 0f);
		sack.transform.Rotate(0f,0f,-25f);
	}

	public void ChangeTarget(string itemId){
		switch(itemId){
			case "Level10Meat":
				singerTargetMeat.SetActive(true);
				singerTargetEgg.SetActive(false);
				break;
			case "Level10GlassStirred":
				singerTargetMeat.SetActive(false);
				singerTargetEgg.SetActive(true);
				break;
			// Any other item id hides both singer targets.
			default:
				singerTargetMeat.SetActive(false);
				singerTargetEgg.SetActive(false);
				break;
		}
	}

	public void TurnOnProjector(){
		projector.SetActive(true);
	}

	public void StartScreaming(){
		// Switches the mouth, hands and arrows, hides the dog and sets character state 2.
		ladyHandRight.GetComponentInChildren<Animator>().enabled = true;
		mouth.SetActive(false);
		mouth2.SetActive(true);
		woman.SetState(2);
		eyebrows.transform.localPosition = new Vector3(0.08f,2.523f);
		ladyHandRight.transform.Rotate(0f,0f,25f);
		ladyHandLeft1.SetActive(false);
		ladyHandLeft2.SetActive(false);
		ladyHandLeftRaised.SetActive(true);
		dog.SetActive(false);
		arrow.SetActive(true);
		arrowCupid.SetActive(false);
	}

	public void StopSinging(){
		// The gear object must be active before it is enabled as an interactable.
		gear.gameObject.SetActive(true);
		gear.Enable(true);
	}

}
