using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Texts the code shows itself, one per language in the order of GlobalSettings.languageIndex:
/// 0 EN, 1 PT, 2 ES.
/// </summary>
public static class LanguageManager
{
	private static readonly Dictionary<string, string[]> messages = new Dictionary<string, string[]>()
	{
		{ "INDEX_HEADER", new string[] { "Index", "Índice", "Índice" } },
		{ "INN_APP_FAILED", new string[] { "The purchase could not be completed.", "Não foi possível concluir a compra.", "No se pudo completar la compra." } },
		{ "INN_APP_SUCCESS", new string[] { "Purchase completed. Thank you!", "Compra concluída. Obrigado!", "Compra completada. ¡Gracias!" } },
		{ "SCREENSHOT_SAVED_ANDROID", new string[] { "Screenshot saved", "Captura de tela salva", "Captura de pantalla guardada" } },
	};

	/// <summary>
	/// The text in GlobalSettings.languageIndex's language. An unknown key comes back as it is; an
	/// index out of range gives the English text.
	/// </summary>
	public static string GetMessage(string key)
	{
		string[] texts;
		if(!messages.TryGetValue(key, out texts))
			return key;
		int index = GlobalSettings.languageIndex;
		return index >= 0 && index < texts.Length ? texts[index] : texts[0];
	}
}
