// The Bookcase scene (see Scenes.cs): the login screen. A canvas holds the login, error, loading and
// apps menu panels (only the login panel is active as the scene starts); the security handler switches
// them. The apps menu holds the texts the handler fills, the app entries (inactive: a login shows those
// the server grants) in a scroll view whose list ScrollSizeAdjuster sizes, and the scrollbar group.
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

		RectTransform view = BookcaseRect(menu.transform, "AppsScroll", 400, 300);
		view.gameObject.AddComponent<ScrollRect>().verticalNormalizedPosition = 0.5f;
		view.gameObject.AddComponent<ForceScrollToInitialPosition>().initialPosition = new Vector2(0, 1);
		RectTransform list = BookcaseRect(view, "AppsList", 400, 0);
		list.gameObject.AddComponent<VerticalLayoutGroup>();
		handler.scrollAdjuster = list.gameObject.AddComponent<ScrollSizeAdjuster>();
		handler.appMenuDisplay = new List<GameObject>();
		foreach (string app in new[] { "Calculo", "Geometria", "Algebra", "Fisica" })
		{
			RectTransform entry = BookcaseRect(list, app, 400, 60);
			BookcaseText(entry, "Name", app);
			entry.gameObject.SetActive(false);
			handler.appMenuDisplay.Add(entry.gameObject);
		}
		handler.scrollAdjuster.baseForSizeOfChildren = (RectTransform)handler.appMenuDisplay[0].transform;
		handler.scrollAdjuster.numberOfActiveChildren = handler.appMenuDisplay.Count;
		RectTransform bar = BookcaseRect(menu.transform, "AppsScrollbar", 20, 300);
		HideUnusedScrollbar hide = bar.gameObject.AddComponent<HideUnusedScrollbar>();
		hide.contentHolder = view;
		hide.scrollableContent = list;
		hide.sliderGroup = bar.gameObject.AddComponent<CanvasGroup>();

		Add<ServerCallHelper>("ServerCallHelper");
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
