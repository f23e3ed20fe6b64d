using UnityEngine;

public static class Language {
	public static string ARABIC;
	public static string CHINESE_TRADITIONAL;
	public static string KOREAN;
	public static string TURKISH;
	public static string DEFAULT_LANGUAGE;
	public static string currentLanguage;
	public static Font font1;
	public static Font font2;
	public static bool isDefaultFont;
	public static string GetText(string id) { return default; }
	public static string FirstLetterToLower(string s) { return default; }
}
