using UnityEngine;
using UnityEngine.UI;

public class PowerNumber : MonoBehaviour {
	public int id;
	public int currentNumber;
	public Text textBox;
}
