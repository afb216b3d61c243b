// The Bookcase scene (see Scenes.cs): the login screen. A canvas holds the login, error, loading and
// apps menu panels (only the login panel is active as the scene starts); the security handler switches
// them. The apps menu holds the texts the handler fills and the app entries (inactive: a login shows
// those the server grants) in a scroll list (see ScrollList).
// One ServerCallHelper object waits for a key-info call (it serves one call, then destroys itself).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Bookcase()
	{
		Add<Camera>("Camera").tag = "MainCamera";
		RectTransform canvas = BookcaseRect(null, "Canvas", 1024, 768);
		BookcaseSecurityHandler handler = Add<BookcaseSecurityHandler>("SecurityHandler");
		handler.loginPanel = BookcasePanel(canvas, "LoginPanel", "Entre com seu email e senha.", true);
		BookcaseText(handler.loginPanel.transform, "EmailField", "Email");
		BookcaseText(handler.loginPanel.transform, "PasswordField", "Senha");
		BookcaseText(handler.loginPanel.transform, "LoginButton", "Entrar");
		handler.errorMessagePanel = BookcasePanel(canvas, "ErrorPanel", null, false);
		handler.errorMessage = BookcaseText(handler.errorMessagePanel.transform, "ErrorMessage", string.Empty);
		BookcaseText(handler.errorMessagePanel.transform, "ReloadButton", "Tentar novamente");
		handler.loadingPanel = BookcasePanel(canvas, "LoadingPanel", "Carregando...", false);
		GameObject menu = handler.appsMenuPanel = BookcasePanel(canvas, "AppsMenuPanel", null, false);
		handler.loginNameText = BookcaseText(menu.transform, "LoginName", "Conectado como [email]");
		handler.keyInformText = BookcaseText(menu.transform, "KeyInform", "Chave: [chave]");
		handler.numberOfAppsText = BookcaseText(menu.transform, "NumberOfApps", "Você tem [N] aplicativo[s] [;)]");

		handler.scrollAdjuster = ScrollList(menu.transform, "Apps", new[] { "Calculo", "Geometria", "Algebra", "Fisica" });
		handler.appMenuDisplay = new List<GameObject>();
		foreach (Transform app in handler.scrollAdjuster.transform)
		{
			app.gameObject.SetActive(false);
			handler.appMenuDisplay.Add(app.gameObject);
		}

		Add<ServerCallHelper>("ServerCallHelper");
	}

	/// <summary>
	/// A scroll view "<name>Scroll" of entries 60 high in the list "<name>List", which ScrollSizeAdjuster
	/// sizes from its first entry; the view is held at its top for its first frames, and the scrollbar
	/// group "<name>Scrollbar" shows only while the list is taller than the view.
	/// </summary>
	static ScrollSizeAdjuster ScrollList(Transform parent, string name, string[] entries)
	{
		RectTransform view = BookcaseRect(parent, name + "Scroll", 400, 300);
		view.gameObject.AddComponent<ScrollRect>().verticalNormalizedPosition = 0.5f;
		view.gameObject.AddComponent<ForceScrollToInitialPosition>().initialPosition = new Vector2(0, 1);
		RectTransform list = BookcaseRect(view, name + "List", 400, 0);
		list.gameObject.AddComponent<VerticalLayoutGroup>();
		ScrollSizeAdjuster adjuster = list.gameObject.AddComponent<ScrollSizeAdjuster>();
		foreach (string entry in entries) BookcaseText(BookcaseRect(list, entry, 400, 60), "Name", entry);
		adjuster.baseForSizeOfChildren = (RectTransform)list.GetChild(0);
		adjuster.numberOfActiveChildren = entries.Length;
		RectTransform bar = BookcaseRect(parent, name + "Scrollbar", 20, 300);
		HideUnusedScrollbar hide = bar.gameObject.AddComponent<HideUnusedScrollbar>();
		hide.contentHolder = view;
		hide.scrollableContent = list;
		hide.sliderGroup = bar.gameObject.AddComponent<CanvasGroup>();
		return adjuster;
	}

	static RectTransform BookcaseRect(Transform parent, string name, float width, float height)
	{
		RectTransform rect = Add<RectTransform>(name);
		rect.SetParent(parent, false);
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	static GameObject BookcasePanel(Transform parent, string name, string title, bool active)
	{
		RectTransform panel = BookcaseRect(parent, name, 1024, 768);
		if (title != null) BookcaseText(panel, "Title", title);
		panel.gameObject.SetActive(active);
		return panel.gameObject;
	}

	static Text BookcaseText(Transform parent, string name, string text)
	{
		Text label = BookcaseRect(parent, name, 400, 40).gameObject.AddComponent<Text>();
		label.text = text;
		return label;
	}
}
