/*
 * Loads one language's texts into a table at a time and serves them by id, with an empty string
 * for any id not found.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Language {
	public static string ARABIC = "Arabic";
	public static string CHINESE_TRADITIONAL = "ChineseTraditional";
	public static string KOREAN = "Korean";
	public static string TURKISH = "Turkish";
	public static string DEFAULT_LANGUAGE = "English";
	public static string currentLanguage = DEFAULT_LANGUAGE;
	public static Font font1;
	public static Font font2;
	public static bool isDefaultFont = true;

	static Dictionary<string, string> texts = new Dictionary<string, string>();

	// Reads Resources/Language/<currentLanguage>: one "id=text" a line, "\n" for a line break.
	public static void Load(Font[] fonts) {
		texts.Clear();
		TextAsset file = Resources.Load<TextAsset>("Language/" + currentLanguage);
		foreach (string line in file.text.Split('\n')) {
			int eq = line.IndexOf('=');
			// Lines with no "=", or starting with it, are skipped; the key is trimmed, and a
			// repeated key keeps its last text.
			if (eq > 0) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
		font1 = fonts[0];
		font2 = fonts[1];
		isDefaultFont = currentLanguage == DEFAULT_LANGUAGE;
	}

	public static string GetText(string id) {
		string text;
		// Callers test for the empty string: Intro ends its story at the first page id with no
		// text.
		return texts.TryGetValue(id, out text) ? text : string.Empty;
	}

	public static string FirstLetterToLower(string s) {
		return char.ToLower(s[0]) + s.Substring(1);
	}
}
