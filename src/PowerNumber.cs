using UnityEngine;
using UnityEngine.UI;

// A digit of Closeup7_3's code: a tap counts it on from 0 to 9 and round again.
public class PowerNumber : MonoBehaviour {
	public int id;
	public int currentNumber;
	public Text textBox;

	void OnMouseDown() {
		if (!enabled) {
			return;
		}

		currentNumber = (currentNumber + 1) % 10;
		textBox.text = currentNumber.ToString();
		Sounds.instance.Play("ClickDistinct");
		Closeup7_3.instance.Clicked(this);
	}
}
