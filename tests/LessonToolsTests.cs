/*
 * Covers the lesson tools: the graph plotter and 3D surface, the magnifier camera mask and GUI hit
 * test, selection lists, and save states with the helpers that apply them after a scene load.
 * GraphTests and MagnifierTests run inside the Tutorial scene through LessonTest, while
 * SaveStateTests loads a level only where it needs one and otherwise calls the static helpers
 * directly. Many checks depend on exact frame counts, because drawing, mask scaling and state
 * loading happen on frames after the call.
 */
using System.IO;
using System.Linq;
using PowerUI;
using UnityEngine;
using Xunit;

public class GraphTests : LessonTest
{
	static GraphicPloter Ploter { get { return GameObject.Find("Graph").GetComponent<GraphicPloter>(); } }
	/// <summary>
	/// Names of the holder's direct children, one per drawn piece.
	/// </summary>
	static string[] Drawn() { return GameObject.Find("GraphicHolder").transform.Cast<Transform>().Select(t => t.name).ToArray(); }

	[Fact]
	public void TheDemoDrawsCurveAxesLabelsAndMarksIntoTheLessonImage()
	{
		// The specific content must be shown before the demo is activated, so the graph has an
		// image to render into.
		Run("click ShowSpecificContent", "active Demos/Graph true", "frames 3");
		LineRenderer curve = GameObject.Find("GraphicHolder/Line").GetComponent<LineRenderer>();
		// The curve has 15 points; point 8 lands at (102, 1).
		Assert.Equal(15, curve.positionCount);
		Assert.True(curve.GetPosition(0) == new Vector3(70, 225, 1) && curve.GetPosition(8) == new Vector3(102, 1, 1));
		Assert.Equal(2, Drawn().Count(n => n == "Axis"));
		// Six marks on the X axis and eleven on the Y axis.
		Assert.Equal(6, Drawn().Count(n => n == "ScaleMarkX"));
		Assert.Equal(11, Drawn().Count(n => n == "ScaleMarkY"));
		UILabel[] labels = GameObject.Find("GraphicHolder").GetComponentsInChildren<UILabel>(false);
		Assert.Equal(new[] { "t", "S", "0 " }, labels.Select(l => l.text));
		Assert.True(labels.All(l => l.color == Color.black && l.transform.localScale.x == 0.5f));
		// The graph is rendered to a texture 256 wide, cached as graph and shown in the lesson at
		// 307px.
		Assert.Equal("cache://graph", Get("GraphImage")["src"]);
		Assert.Equal("307px", Get("GraphImage").style.width);
		Assert.Equal(256, ImageCache.Get("graph").width);
		Camera graphics = GameObject.Find("GraphicsCamera").GetComponent<Camera>();
		Assert.Equal(new Rect(0.7f, 0.7f, 0.3f, 0.3f), graphics.rect);
		// Afterwards the graphics camera has no target texture and no render texture is left
		// active.
		Assert.True(graphics.targetTexture == null && RenderTexture.active == null);
	}

	[Fact]
	public void FormulasDrawEveryFifthCallAndCleanAllEmptiesTheHolder()
	{
		Run("click ShowSpecificContent", "active Demos/Graph true", "frames 1");
		// Formulas are parsed as text: 3 × 2 + sqr(9) - 2 = 7 shows sqr(9) giving 3.
		Assert.Equal(9f, Ploter.Y("(x)^2", -3));
		Assert.Equal(7f, Ploter.Y("x*2+sqr(9)-2", 3));
		Assert.Equal(9f, Ploter.Y("x*x", -3));
		// Four more draws leave the curve as it was; the fifth replaces it, with 16 points for the
		// range 0 to 2.
		for (int i = 0; i < 4; i++) Ploter.Draw(new Vector2(-15, 15), null, 0);
		Assert.Equal(15, GameObject.Find("GraphicHolder/Line").GetComponent<LineRenderer>().positionCount);
		Ploter.Draw(new Vector2(0, 2), null, 0);
		Assert.Equal(16, GameObject.Find("GraphicHolder/Line").GetComponent<LineRenderer>().positionCount);
		// Each character is put on its own line, padded with spaces to ten characters.
		Assert.Equal("a         \nb         \n", GraphicPloter.VerticalString("ab"));
		// CleanAll removes every child of the holder within a frame.
		Run("call GraphicPloter.CleanAll", "frames 1");
		Assert.Empty(Drawn());
	}

	[Fact]
	public void ThePlaneTakesItsBaseSizeAfterItsFrames()
	{
		UIPositionElement plane = GameObject.Find("GraphicPlane").GetComponent<UIPositionElement>();
		Assert.Equal(Vector2.one, plane.relativeSize);
		Run("frames 1");
		// After one frame the plane takes its base size, 0.8 by 0.6, both as relative size and as
		// scale.
		Assert.True(plane.relativeSize == new Vector2(0.8f, 0.6f) && plane.transform.localScale == new Vector3(0.8f, 0.6f, 1));
	}

	[Fact]
	public void TheSurfaceFollowsItsFormulaOverTheWholeGrid()
	{
		Graphic3DTest surface = GameObject.Find("Graphic3D").GetComponent<Graphic3DTest>();
		// The surface formula is taken as text: 2 × 3 - 1 = 5 and -2 × 3 - 1 = -7.
		Assert.Equal(5f, surface.Z("x*y-1", 2, 3));
		Assert.Equal(-7f, surface.Z("x*y-1", -2, 3));
		Mesh mesh = GameObject.Find("Graphic3D/Ploin").GetComponent<MeshFilter>().mesh;
		// A grid of 121 by 121 vertices.
		Assert.Equal(121 * 121, mesh.vertices.Length);
		// Index 122 = 121 + 1 is the second vertex of the second row, whose height follows the
		// sine of its x.
		Assert.True(mesh.vertices[122] == new Vector3(-4 + 8 / 15f, Mathf.Sin(-4 + 8 / 15f), -4 + 8 / 15f));
		// 120 × 120 cells with six indices each make 86400; the last cell ends at vertex 14640,
		// the last of 121 × 121.
		Assert.Equal(new[] { 14518, 14639, 14519, 14639, 14640, 14519 }, mesh.triangles.Skip(86400 - 6));
		// Every vertex is used by some triangle.
		Assert.Equal(121 * 121, mesh.triangles.Distinct().Count());
	}

	[Fact]
	public void ZeroScalesAndUnknownTextAreRefusedOrZero()
	{
		Run("click ShowSpecificContent", "active Demos/Graph true", "frames 1");
		Ploter.scale = new Vector2(0, 1);
		// A zero scale is refused with an ArgumentException.
		Assert.Throws<System.ArgumentException>(() => Ploter.DrawCoords(new Material()));
		// Text the parser does not know yields 0 instead of an error.
		Assert.Equal(0f, Ploter.Y("x!", 1));
		Assert.Equal(0f, new GameObject().AddComponent<Graphic3DTest>().Z("-", 1, 1));
		// A plotter whose axes are drawn before it is set up must not raise a null reference in
		// the frames that follow.
		GraphicPloter axesFirst = new GameObject("AxesFirst").AddComponent<GraphicPloter>();
		axesFirst.fontScale = new[] { 1f, 1f, 1f };
		axesFirst.DrawCoords(new Material());
		Run("frames 3");
		Assert.DoesNotContain("NullReferenceException", log.ToString());
	}
}

public class MagnifierTests : LessonTest
{
	static Transform Magnifier { get { return GameObject.Find("Camera/CameraMask").transform; } }
	static Transform Mask { get { return Magnifier.Find("mask"); } }
	/// <summary>
	/// True when the magnifier looks along the ray through that screen point.
	/// </summary>
	static bool Aims(float x, float y) { return Magnifier.forward == Camera.main.ScreenPointToRay(new Vector3(x, y, 0)).direction; }

	[Fact]
	public void ZShowsItAndAPressAndDragOnTheMaskTurnItWithinTheView()
	{
		// Z toggles the magnifier: sprite, mask and camera turn on together.
		Run("key Z", "frames 2");
		Assert.Equal("lupaActive", GameObject.Find("lupa").GetComponent<UISprite>().spriteName);
		Assert.True(Mask.gameObject.activeSelf && Magnifier.GetComponent<Camera>().enabled);
		Assert.Equal(0.25f, Mask.localScale.x, 5);
		Run("mouse 512 384", "press", "frames 1");
		// Pressing on the mask makes the main camera ignore input while the mask is dragged.
		Assert.True(ModeManager.Instance.IsCameraInputIgnored());
		Run("mouse 700 500", "frames 1");
		Assert.True(Aims(700, 500));
		Run("mouse 5000 -300", "frames 1");
		// A pointer far off screen is clamped to the nearest screen corner, (1024, 0).
		Assert.True(Aims(1024, 0));
		// A new field of view rescales the mask on following frames, here from 0.25 to 0.375.
		Camera.main.fieldOfView = 40;
		Run("release", "frames 2");
		Assert.Equal(0.375f, Mask.localScale.x, 5);
		Assert.False(ModeManager.Instance.IsCameraInputIgnored());
		Run("key Z", "frames 2");
		Assert.Equal("lupa", GameObject.Find("lupa").GetComponent<UISprite>().spriteName);
		Assert.False(Mask.gameObject.activeSelf || Magnifier.GetComponent<Camera>().enabled);
	}

	[Fact]
	public void PressesOffTheMaskOrWithItHiddenMoveNothingAndAMissingMaskIsReported()
	{
		// These presses happen while the mask is hidden, so nothing turns; only then is it shown.
		Run("mouse 512 384", "press", "frames 1", "mouse 700 500", "frames 1", "release", "key Z", "frames 2");
		Assert.True(Aims(512, 384));
		// A press at 100,100 misses the mask, so the drag neither turns it nor blocks camera
		// input.
		Run("mouse 100 100", "press", "frames 1", "mouse 700 500", "frames 1");
		Assert.True(Aims(512, 384));
		Assert.False(ModeManager.Instance.IsCameraInputIgnored());
		// A CameraMask with no mask logs that and removes itself after a frame.
		CameraMask broken = new GameObject("Broken").AddComponent<CameraMask>();
		broken.gameObject.AddComponent<Camera>();
		Run("frames 1");
		Assert.Contains("CameraMask: mask not defined", log.ToString());
		Assert.Null(GameObject.Find("Broken").GetComponent<CameraMask>());
	}

	[Fact]
	public void OverGUIIsTrueOnGUILayerCollidersAndTheTrashLabelOnly()
	{
		// Points over GUI-layer colliders and the trash label count as over the GUI.
		Assert.True(CheckIfOverGUI.IsOverGUI(new Vector3(911, 650, 0)));
		Assert.True(CheckIfOverGUI.IsOverGUI(new Vector3(113, 118, 0)));
		Run("key Z", "frames 2");
		Assert.False(CheckIfOverGUI.IsOverGUI(new Vector3(512, 384, 0)));
		Assert.False(CheckIfOverGUI.IsOverGUI(new Vector3(911, 500, 0)));
		// Without the camera no point counts as over the GUI.
		GameObject.Find("Camera").SetActive(false);
		Assert.False(CheckIfOverGUI.IsOverGUI(new Vector3(911, 650, 0)));
	}

	[Fact]
	public void ListRowsAreSelectedByAClickAndDoubleClicksReachTheCallback()
	{
		// Rows are 20 pixels high below the header; a click at y 30 selects the first row.
		Run("active Demos/Lists true", "guiclick 10 30", "frames 1");
		Assert.Contains("List Item \"Line\" (0, 20, 1024, 20) active", GUI.drawn);
		Run("guiclick 10 90", "frames 1");
		Assert.Contains("textarea \"Line\" (0, 80, 1024, 20) hover active", GUI.drawn);
		// The third number makes a double click; each one logs its row through the callback.
		Run("guiclick 10 70 2", "guiclick 10 50 2", "frames 1");
		Assert.Contains("Double click on row 0\nDouble click on row 2", log.ToString().Replace("\r", ""));
		SelectionListDemo lists = GameObject.Find("Lists").GetComponent<SelectionListDemo>();
		// The selected indexes of both lists after the clicks.
		Assert.Equal("1 1", lists.selectedName + " " + lists.selectedContent);
	}
}

public class SaveStateTests : EngineTest
{
	string States { get { return Path.Combine(folder, "SaveStates"); } }

	static SaveState State()
	{
		SaveState state = new SaveState();
		state.data.cameraPosition = new Vector3(1, 2, -12);
		state.data.currentStep = "S3";
		SavedLine line = new SavedLine { positions = new System.Collections.Generic.List<Vector3> { Vector3.zero, Vector3.one }, color = Color.red, width = 0.05f };
		SavedLabel label = new SavedLabel { text = "Vertex A", position = Vector3.one };
		state.data.annotations = new System.Collections.Generic.List<SavedAnnotation> { new SavedAnnotation { lines = new System.Collections.Generic.List<SavedLine> { line }, labels = new System.Collections.Generic.List<SavedLabel> { label }, anchorID = "Graphic3D" } };
		// Marks lupa as inactive, so loading the state should switch it off.
		state.data.selectables = new System.Collections.Generic.List<SavedSelectedObject> { new SavedSelectedObject { objID = "lupa", active = false } };
		return state;
	}

	void StartIn(string level) { Scenes.Register(); Application.LoadLevel(level); Engine.Frames(1); }

	[Fact]
	public void AStateIsPersistedAndLoadedBackWhole()
	{
		// Written as Lesson1.xml in the given folder and read back by the same base path.
		SaveStateManipulator.PersistSaveState(States, "Lesson1", State());
		SaveState.SaveStateData data = SaveStateManipulator.LoadSaveState(States + "/Lesson1").data;
		Assert.True(data.cameraPosition == new Vector3(1, 2, -12));
		Assert.Equal(Vector3.one, data.annotations[0].lines[0].positions[1]);
		Assert.Equal(Color.red, data.annotations[0].lines[0].color);
		Assert.Equal("Vertex A|Graphic3D", data.annotations[0].labels[0].text + "|" + data.annotations[0].anchorID);
		Assert.Equal("lupa", data.selectables.Single(s => !s.active).objID);
	}

	[Fact]
	public void TheHelperLoadsTheStateInTheNewSceneThenRemovesItself()
	{
		StartIn("Main");
		SaveStateManipulator.PersistSaveState(States, "Lesson1", State());
		// Carry creates the helper object so it survives the level change.
		Program.Run("carry StartSceneAndLoadSaveState fileName=Lesson1");
		Application.LoadLevel("Tutorial");
		Engine.Frames(4);
		// Four frames after the load the camera is still at its default position; the fifth
		// applies the state.
		Assert.True(Camera.main.transform.position == new Vector3(0, 0, -10));
		Engine.Frames(1);
		Assert.True(Camera.main.transform.position == new Vector3(1, 2, -12));
		Assert.Equal("S3", HtmlManager.Instance.GetSelectedStepID());
		// The saved state switches lupa off, and the helper then removes itself.
		Assert.Null(GameObject.Find("lupa"));
		Assert.Null(GameObject.Find("StartSceneAndLoadSaveState"));
	}

	[Fact]
	public void TrashDeletesAndMissingOrEmptyFilesLoadAsNull()
	{
		StartIn("Tutorial");
		SaveStateManipulator.PersistSaveState(States, "Lesson1", State());
		// ~ stands for the test folder in commands.
		Program.Run("call SaveStateManipulator.TrashSaveState ~/SaveStates/Lesson1");
		Assert.False(File.Exists(Path.Combine(States, "Lesson1.xml")));
		// Trashing a file that is already gone raises nothing.
		SaveStateManipulator.TrashSaveState(States + "/Lesson1");
		Assert.Null(SaveStateManipulator.LoadSaveState(States + "/Lesson1"));
		File.WriteAllText(Path.Combine(States, "Empty.xml"), "");
		// An empty file loads as null just as a missing one does.
		Assert.Null(SaveStateManipulator.LoadSaveState(States + "/Empty"));
		Program.Run("send SaveManager LoadSaveStateNow Empty");
		Assert.Contains("Save state 'Empty' is missing or empty!", log.ToString());
		// A failed load is logged and the camera keeps its default position.
		Assert.True(Camera.main.transform.position == new Vector3(0, 0, -10));
	}

	[Fact]
	public void TheLessonOpensAtTheStepOnceItsSceneIsLoaded()
	{
		StartIn("Main");
		Program.Run("carry StartSceneAtParticularStep scene=Tutorial stepName=S4");
		Engine.Frames(3);
		// The helper waits while the current scene is not the requested one.
		Assert.NotNull(GameObject.Find("StartSceneAtParticularStep"));
		Application.LoadLevel("Tutorial");
		Engine.Frames(3);
		Assert.Equal("S4", HtmlManager.Instance.GetSelectedStepID());
		// The title is at its base 20px size.
		Assert.StartsWith("<div style=\"font-size:20px;\">A formula</div>", UI.FindElement("theContent").innerHTML);
		Assert.Null(GameObject.Find("StartSceneAtParticularStep"));
	}

	[Fact]
	public void ScreenshotsGoToThePluginOnAndroidToAFileInTheEditorAndNowhereElse()
	{
		// On the default platform no file is written.
		Program.Run("call ScreenshotWrapper.TakeScreenshot pixels shot.png");
		Assert.False(File.Exists(Path.Combine(folder, "shot.png")));
		Program.Run("platform Android");
		Program.Run("call ScreenshotWrapper.TakeScreenshot pixels shot.png");
		// The six bytes of the text are passed with the file name and a message to the Android
		// plugin.
		Assert.Equal("com.zalrevia.screenshotplugin.ScreenshotPlugin.saveScreenShot(byte[6], \"shot.png\", \"Screenshot saved\")", AndroidJavaClass.calls.Single());
		Program.Run("platform WindowsEditor");
		Program.Run("call ScreenshotWrapper.TakeScreenshot pixels shot.png");
		// In the editor the bytes go to a file in the test folder.
		Assert.Equal("pixels", File.ReadAllText(Path.Combine(folder, "shot.png")));
	}

	[Fact]
	public void AnalyticsSessionsStartThroughThePlugin()
	{
		Program.Run("call GoogleAnalyticsWrapper.StartSession");
		Assert.Equal("com.zalrevia.googleanalyticsplugin.GoogleAnalyticsPlugin.startSession()", AndroidJavaClass.calls.Single());
	}
}
