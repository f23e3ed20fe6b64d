using UnityEngine;

public class Step : BaseComponent {
	public int stepId;
}
