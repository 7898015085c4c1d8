// Stand-in for LT of the Torrimex Toolkit's language translation, which is not to be had here.
// No translation table is loaded: every text stays in the program's own language.

namespace Torrimex.Toolkit.LanguageTranslation
{
	/// <summary>
	/// Translates the texts that the program shows
	/// </summary>
	public static class LT
	{
		public static string Get(string text)
		{
			return text;
		}

		public static string GetOptional(string text)
		{
			return text;
		}
	}
}
