using UnityEngine;

public class Wheel : MonoBehaviour {
}
