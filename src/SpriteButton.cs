/*
 * Forwards press and release to main as "down" and "up" actions with value 0. SetState swaps the
 * sprite between onSprite and offSprite.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class SpriteButton : BaseComponent {

	public string id;
	public Sprite onSprite;
	public Sprite offSprite;

	public void Init(){
		
	}

	void OnMouseDown()
	{
		if (!isEnabled)
		{
			return;
		}

		if(main != null){
			main.ComponentAction(this, 0f, "down");
		}
	}


	void OnMouseUp()
	{
		if (!isEnabled)
		{
			return;
		}

		if(main != null){
			main.ComponentAction(this, 0f, "up");
		}
	}

	public void SetState(bool flag = true){
		if (flag) {
			this.gameObject.GetComponent<SpriteRenderer> ().sprite = onSprite;
		} else {
			this.gameObject.GetComponent<SpriteRenderer> ().sprite = offSprite;
		}
	}
}
