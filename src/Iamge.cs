using UnityEngine;

public class Iamge : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
