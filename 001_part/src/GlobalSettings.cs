/*
 * Holds app-wide static settings: the name, version parts and language choice. languageIndex is
 * read from the PlayerPrefs key "LangPref" when the class first initializes, and is 0 if unset;
 * only language 0 is listed as supported.
 */
using UnityEngine;

public static class GlobalSettings
{
	public static readonly string appName = "AnatomiaHumanaApk";
	public static string appDisplayName = string.Empty;
	
	public static readonly int macroVersion = 2;
	public static readonly int microVersion = 2;
	public static readonly string miniVersion = "a9";
	public static int languageIndex = PlayerPrefs.GetInt("LangPref");
	public static int[] supportedLanguages = new int[]{0};
	
	public static bool allowInAppPurchaseMessage = true;
	public static bool indiVersion = false;
	public static readonly bool checkSecurity = false;
	
}
