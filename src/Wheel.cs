using UnityEngine;

// Marks the wheel of Closeup5_8 that Ball finds and raycasts around.
[RequireComponent(typeof(CircleCollider2D))]
public class Wheel : MonoBehaviour {
}
