using UnityEngine;

/// <summary>
/// One lesson's header HTML (its lessons, parts and steps), one file per language in the order of
/// GlobalSettings.languageIndex: 0 EN, 1 PT, 2 ES.
/// </summary>
[System.Serializable]
public class HtmlLanguageHeaders {
	public TextAsset[] headers;
}
