// The start's scenes, built in code as Unity would load them from the project's scene files: the
// objects, their components and the inspector values, with the assets from Resources.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Names the project's layers and registers every scene, in build order.</summary>
	public static void Register()
	{
		LayerMask.SetLayerName(8, "2D GUI");
		Engine.RegisterScene("Main", MainMenu);
		Engine.RegisterScene("Tutorial", Tutorial);
		Engine.RegisterScene("Installer", Installer);
		Engine.RegisterScene("Bookcase", Bookcase);
	}

	static TextAsset Text(string path) { return (TextAsset)Resources.Load(path, typeof(TextAsset)); }
	/// <summary>One asset per language, in the order of GlobalSettings.languageIndex (EN, PT).</summary>
	static TextAsset[] Texts(string path) { return new[] { Text(path + "_EN"), Text(path + "_PT") }; }
	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	/// <summary>A lesson: the side panel with its index and steps, the right menu, and their managers.</summary>
	public static void Tutorial()
	{
		Camera camera = Add<Camera>("Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		Add<ModeManager>("ModeManager");
		Add<UniqueLessonManager>("UniqueLessonManager").specificHtml = Texts("htmls/specific/Tutorial")[GlobalSettings.languageIndex];
		Add<UIPlaceHTMLRendererArea>("HtmlRenderArea");
		Add<UIPlaceHTMLRendererArea>("RightHtmlRenderArea").rightSide = true;
		GameObject.Find("RightHtmlRenderArea").AddComponent<LockCameraWhenDragged>();
		Add<TopHtmlPlacer>("TopHtmlArea");
		Add<LockCameraWhenDragged>("RightDragHandle");
		Add<UITexture>("MenuSpecificControlBtn");
		Add<UITexture>("MenuConfigBtn");

		HtmlManager html = Add<HtmlManager>("HtmlManager");
		html.lessonHeaders = Texts("htmls/headers/Tutorial");
		SideHtmlContentManager side = html.gameObject.AddComponent<SideHtmlContentManager>();
		side.htmlEmptyStructure = Text("htmls/EmptyStructure");
		side.htmlForStepNotes = Texts("htmls/StepNotes");
		side.stepNoteImgIconCode = Text("htmls/NoteIcon");
		side.htmlNoteEditor = Texts("htmls/NoteEditor");
		side.noteEditorSkin = new GUISkin();
		side.noteEditorFonts = new Font[0];
		RightSideHtmlsManager right = html.gameObject.AddComponent<RightSideHtmlsManager>();
		right.controlsHtmls = Texts("htmls/RightMenu");
		right.infoMessage = Texts("htmls/Info");
		right.registerInfoHtmls = Texts("htmls/Register");
		right.activeConfigTexture = right.activeSpecificTexture = new Texture2D(1, 1);
		right.inactiveConfigTexture = right.inactiveSpecificTexture = new Texture2D(1, 1);
		right.keyInfoEditorSkin = new GUISkin();
		right.keyInfoEditorFonts = new Font[0];
		html.gameObject.AddComponent<MessageHtmlHelper>();
		TutorialExtras(camera);
	}
}
