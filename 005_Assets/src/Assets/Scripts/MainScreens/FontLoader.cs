using Common.Types;
using UnityEngine;

// Fonts by language: a font asset "Fonts/<name>" may have a version for a language, "Fonts/<lang>/<name>".
public static class FontLoader
{
	private const string FontsFolder = "Fonts/";

	// "Fonts/ru/Main" or "Main (UIFont)" -> "Main"
	public static string StripFontNameFromPath(string path)
	{
		if (string.IsNullOrEmpty(path))
			return string.Empty;
		string fontName = path;
		int slash = fontName.LastIndexOf('/');
		if (slash >= 0)
			fontName = fontName.Substring(slash + 1);
		int bracket = fontName.IndexOf(" (");
		if (bracket >= 0)
			fontName = fontName.Substring(0, bracket);
		return fontName.Trim();
	}

	public static UIFont LoadFontForLanguage(LanguageCode language, string fontName)
	{
		if (string.IsNullOrEmpty(fontName))
			return null;
		return Resources.Load(FontsFolder + language.ToString().ToLower() + "/" + fontName, typeof(UIFont)) as UIFont;
	}
}
