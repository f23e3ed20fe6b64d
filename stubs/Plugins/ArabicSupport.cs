// SKELETON (to be replaced): stand-in for the "Arabic Support for Unity" plug-in.
namespace ArabicSupport {
	public static class ArabicFixer {
		public static string Fix(string str) => str;
		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers) => str;
	}
}
