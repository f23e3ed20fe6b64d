using UnityEngine;

public class ArrowBtn : BaseComponent {
	public enum ArrowType { Left, Right }
	public int order;
	public ArrowBtn.ArrowType type;
}
