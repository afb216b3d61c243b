// The Main scene (the main menu) (see Scenes.cs): the menu HTML with its sections, the loading HTML,
// the Tutorial's headers for the index, and the Tutorial as the free scene.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public static void MainMenu()
	{
		Camera camera = Add<Camera>("Camera");
		camera.tag = "MainCamera";
		UIMainDemoHtmlCreator menu = Add<UIMainDemoHtmlCreator>("MainMenu");
		menu.rendererArea = new GameObject("MainHtmlRenderArea");
		menu.uiCamera = camera;
		menu.HtmlFiles = Texts("htmls/MainMenu");
		menu.loadingHtmls = Texts("htmls/Loading");
		menu.lessonHeadersForIndexes = new List<HtmlLanguageHeaders> { new HtmlLanguageHeaders { headers = Texts("htmls/headers/Tutorial") } };
		menu.enabledScenes = new List<string> { "Tutorial" };
	}
}
