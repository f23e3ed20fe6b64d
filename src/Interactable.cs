using UnityEngine;

public class Interactable : BaseComponent {
}
