using UnityEngine;

public static class ScaleManager {
	public enum RatioType { HD, Narrow, IPAD }
	public static ScaleManager.RatioType screenType;
}
