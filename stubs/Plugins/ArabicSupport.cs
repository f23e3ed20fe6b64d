// Stand-in for the "Arabic Support for Unity" plug-in: shapes Arabic text for a left-to-right text renderer.
using System.Collections.Generic;
using System.Linq;

namespace ArabicSupport {
	public static class ArabicFixer {
		// Letters U+0621..U+063A and U+0641..U+064A with the number of forms each has in
		// Presentation Forms-B (from U+FE80 on, in this order): 4 joins both ways, 2 only to
		// the letter before it, 1 (hamza) not at all. Forms: isolated, final, initial, medial.
		const string letters = "\u0621\u0622\u0623\u0624\u0625\u0626\u0627\u0628\u0629\u062A\u062B\u062C\u062D\u062E\u062F\u0630\u0631\u0632\u0633\u0634\u0635\u0636\u0637\u0638\u0639\u063A\u0641\u0642\u0643\u0644\u0645\u0646\u0647\u0648\u0649\u064A";
		const string formCounts = "122224242444442222444444444444444224";
		const char tatweel = '\u0640', lam = '\u0644';
		static readonly Dictionary<char, (char isolated, int forms)> table = Build();
		// Lam followed by alef madda, alef hamza above, alef hamza below, alef: isolated ligature (final is +1).
		static readonly Dictionary<char, char> lamAlef = new Dictionary<char, char> {
			{ '\u0622', '\uFEF5' }, { '\u0623', '\uFEF7' }, { '\u0625', '\uFEF9' }, { '\u0627', '\uFEFB' } };

		static Dictionary<char, (char, int)> Build() {
			var t = new Dictionary<char, (char, int)>();
			int code = 0xFE80;
			for (int i = 0; i < letters.Length; i++) {
				t[letters[i]] = ((char)code, formCounts[i] - '0');
				code += formCounts[i] - '0';
			}
			return t;
		}

		static bool Tashkeel(char c) => c >= '\u064B' && c <= '\u0652' || c == '\u0670';
		static int Forms(char c) => c == tatweel ? 4 : table.TryGetValue(c, out var e) ? e.forms : 0;

		public static string Fix(string str) => Fix(str, false, false);

		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers) =>
			string.Join("\n", str.Split('\n').Select(line => FixLine(line, showTashkeel, useHinduNumbers)));

		static string FixLine(string line, bool showTashkeel, bool useHinduNumbers) {
			char[] s = line.Where(c => showTashkeel || !Tashkeel(c)).ToArray();
			// each shaped letter with the marks that follow it
			var shaped = new List<string>();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (useHinduNumbers && c >= '0' && c <= '9') c = (char)('\u0660' + c - '0');
				if (Tashkeel(c) && shaped.Count > 0) {
					shaped[shaped.Count - 1] += c;
					continue;
				}
				if (Forms(c) == 0 || c == tatweel) {
					shaped.Add(c.ToString());
					continue;
				}
				int p = i - 1, n = i + 1;
				while (p >= 0 && Tashkeel(s[p])) p--;
				while (n < s.Length && Tashkeel(s[n])) n++;
				bool joinsPrev = p >= 0 && Forms(s[p]) == 4;
				if (c == lam && n < s.Length && lamAlef.TryGetValue(s[n], out char ligature)) {
					shaped.Add((char)(ligature + (joinsPrev ? 1 : 0)) + new string(s, i + 1, n - i - 1));
					i = n;
					continue;
				}
				var (isolated, forms) = table[c];
				bool joinsNext = forms == 4 && n < s.Length && Forms(s[n]) > 1;
				int form = forms == 1 ? 0 : (joinsPrev ? 1 : 0) + (joinsNext ? 2 : 0);
				shaped.Add(((char)(isolated + form)).ToString());
			}
			// Reverse for left-to-right display, keeping runs of Latin letters and digits in their order.
			shaped.Reverse();
			for (int i = 0; i < shaped.Count; ) {
				int j = i;
				while (j < shaped.Count && LeftToRight(shaped[j][0])) j++;
				shaped.Reverse(i, j - i);
				i = j + 1;
			}
			return string.Concat(shaped);
		}

		static bool LeftToRight(char c) => c < 0x80 && char.IsLetterOrDigit(c) || c >= '\u0660' && c <= '\u0669';
	}
}
