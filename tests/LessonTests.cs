/*
 * Tests the Tutorial scene's side panel, right menu and app-wide rules by sending click, type,
 * wheel, mouse and frame commands through Program and reading the resulting HTML, PlayerPrefs and
 * logs. LessonTest loads the level and runs three frames before each test, and its Dispose
 * restores the language index and screen resolution that some tests change. Body reads the last
 * WorldUI whose GameObject has the given name, so a panel that was rebuilt is read from its newest
 * instance. AppRuleTests needs no scene, and one of its tests starts the example as a separate
 * dotnet process to see what a later run keeps.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PowerUI;
using UnityEngine;
using Xunit;

/// <summary>Starts the example's Tutorial scene and drives it with the example's own commands.</summary>
public abstract class LessonTest : EngineTest
{
	protected LessonTest()
	{
		Scenes.Register();
		Application.LoadLevel("Tutorial");
		// Three frames let the index and panels be built before the first command.
		Engine.Frames(3);
	}

	public override void Dispose()
	{
		// Restored because language and resolution tests change these statics, which later tests
		// would otherwise inherit.
		GlobalSettings.languageIndex = 0;
		Screen.SetResolution(1024, 768, false);
		base.Dispose();
	}

	protected static void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }
	/// <summary>
	/// Last, because a rebuilt panel can leave more than one WorldUI with the same name.
	/// </summary>
	protected static string Body(string document) { return WorldUI.all.Last(u => u.gameObject.name == document).document.body.innerHTML; }
	protected static Element Get(string id) { return UI.FindElement(id); }
	protected static HtmlManager Html { get { return HtmlManager.Instance; } }
	protected static UIPlaceHTMLRendererArea RightArea { get { return GameObject.Find("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>(); } }
}

public class SidePanelTests : LessonTest
{
	[Fact]
	public void IndexIsBuiltFromTheHeadersAndShownAtStart()
	{
		string index = Body("MainContentHTML");
		Assert.Contains("<div class=\"contentTitle\">Index</div>", index);
		// Unselected entries are drawn in #2F6496; selected ones switch to #c94023, as checked
		// further on.
		Assert.Contains("<div class=\"indexLesson\" action=\"selectLesson:L2\" id=\"L2\" style=\"color:#2F6496;\">Graphs</div>", index);
		Assert.Contains("action=\"selectStep:S4\" id=\"S4\"", index);
		// Step ids come out in header order.
		Assert.Equal(new[] { "S1", "S2", "S3", "S4" }, Html.GetAllStepIds());
	}

	[Fact]
	public void StepPartAndLessonSelectionShowTheirStep()
	{
		// Selecting a step also selects the part and lesson that contain it: S2 lies in part L1P1
		// of lesson L1.
		Run("click selectStep:S2");
		Assert.StartsWith("<div style=\"font-size:20px;\">The right menu</div>", Get("theContent").innerHTML);
		Assert.Equal("S2|L1P1|L1", Html.GetSelectedStepID() + "|" + Html.GetSelectedPartID() + "|" + Html.GetSelectedLessonID());
		// Twenty frames let the index come back before its colours are read.
		Run("click ShowIndex", "frames 20");
		Assert.Equal("#c94023", Get("S2").style.color);
		Assert.Equal("#c94023", Get("L1P1").style.color);
		Assert.Equal("#2F6496", Get("S1").style.color);
		// Selecting a part selects its first step, here S3.
		Run("click selectPart:L1P2");
		Assert.Equal("S3", Html.GetSelectedStepID());
		// Selecting lesson L2 selects its first part L2P1 and that part's first step S4.
		Run("click ShowIndex", "click selectLesson:L2");
		Assert.Equal("S4|L2P1|L2", Html.GetSelectedStepID() + "|" + Html.GetSelectedPartID() + "|" + Html.GetSelectedLessonID());
	}

	[Fact]
	public void UnknownIdsChangeNothing()
	{
		Run("click selectStep:S1");
		// Unknown step, part and lesson ids leave the selection on S1 and are logged instead.
		Html.SelectStepByID("S9");
		Html.ScrollToPart("P9");
		Html.ScrollToLesson("L9");
		Assert.Equal("S1", Html.GetSelectedStepID());
		Assert.Contains("Step S9 is not in the lesson headers.", log.ToString());
		Assert.Contains("No step under L9", log.ToString());
	}

	[Fact]
	public void ExpandAndContractToggleTheSection()
	{
		// S1 must be shown first, because the More1 section belongs to its content.
		Run("click selectStep:S1", "click Expand:More1");
		Assert.Equal("block", Get("More1").style.display);
		Assert.Equal("- More", Get("Contract:More1").innerHTML);
		Run("click Contract:More1");
		Assert.Equal("none", Get("More1").style.display);
		Assert.Equal("+ More", Get("Expand:More1").innerHTML);
	}

	[Fact]
	public void FontSizeScalesBothPanelsAndIsKeptBetweenTheEnds()
	{
		// The title goes from 20px to 24px, a factor of 1.2, and the em sizes are written 1.44
		// with a point even when the current culture uses decimal commas.
		WithCommaDecimals(() => Run("click selectStep:S4", "click IncreaseFontSize", "click ShowSpecificContent"));
		Assert.StartsWith("<div style=\"font-size:24px;\">A formula</div><div style=\"font-size:1.44em;\">The right panel plots <span style=\"font-size:1.2em;\">", Get("theContent").innerHTML);
		Assert.Contains("<div style=\"font-size:1.44em;\">y = x^2</div>", Body("RightContent"));
		Run("click SetContentAsMenu");
		Assert.Contains("<div style=\"font-size:21px;\">Settings</div>", Body("RightContent"));
		Assert.Equal(1.2f, PlayerPrefs.GetFloat("FontSizePref"));
		// However many more presses follow, the stored factor is held between 1.8 and 0.6.
		for (int i = 0; i < 9; i++) Run("click IncreaseFontSize");
		Assert.Equal(1.8f, PlayerPrefs.GetFloat("FontSizePref"));
		for (int i = 0; i < 9; i++) Run("click DecreaseFontSize");
		Assert.Equal(0.6f, PlayerPrefs.GetFloat("FontSizePref"));
		// At the lower end the 20px title becomes 20 × 0.6 = 12px.
		Assert.Contains("<div style=\"font-size:12px;\">A formula</div>", Get("theContent").innerHTML);
	}

	[Fact]
	public void PreferencesAreWrittenWhenTheInputEnds()
	{
		// Main reads commands from standard input until it ends; the test then checks that the
		// font size was saved when the input ran out.
		Console.SetIn(new StringReader("frames 2\nclick IncreaseFontSize\n"));
		Program.Main(new[] { "Tutorial" });
		// Main started its own server, so it is disposed here and Program.server cleared.
		Program.server.Dispose();
		Program.server = null;
		Engine.Reset(); // a new run reads the preferences from the file
		Application.LoadLevel("Tutorial");
		Run("frames 2", "click selectStep:S4");
		// The saved factor 1.2 is applied again on the new run: 20 × 1.2 = 24px.
		Assert.StartsWith("<div style=\"font-size:24px;\">A formula</div>", Get("theContent").innerHTML);
	}

	[Fact]
	public void NotesAreEditedSavedPerStepAndShownWithTheIcon()
	{
		Run("click selectStep:S3");
		Assert.Equal("none", Get("EditNotesDiv").style.display);
		// AddNotes opens the NoteEditor panel, where the typed text goes.
		Run("click AddNotes", "frames 1");
		Assert.Contains("<div id=\"NoteTitle\" style=\"font-size:20px;\">Taking notes</div>", Body("NoteEditor"));
		Run("type Remember", "frames 1", "click SaveNotes", "frames 2");
		// Notes are saved per step, as a file named after the step id under the Tutorial folder.
		Assert.Equal("Remember", File.ReadAllText(Path.Combine(folder, "Tutorial", "S3_notes.txt")));
		Assert.Equal("block", Get("EditNotesDiv").style.display);
		Assert.Equal("<div style='height:10px;'></div>Remember<br><br>", Get("NotesDiv").innerHTML);
		Assert.Contains("note.png", Get("theContent").childNodes[0].innerHTML);
		// The text after "type " is " too", so editing appends to the saved note, giving "Remember
		// too".
		Run("click EditNotes", "frames 1", "type  too", "frames 1", "click SaveNotes");
		Assert.Equal("Remember too", File.ReadAllText(Path.Combine(folder, "Tutorial", "S3_notes.txt")));
		Run("click ShowIndex");
		// Only steps that have notes get the icon in the index.
		Assert.Contains("note.png", Get("S3").innerHTML);
		Assert.DoesNotContain("note.png", Get("S2").innerHTML);
	}

	[Fact]
	public void TheWheelScrollsTallContentWithinItsEnds()
	{
		// Content only 100 high fits the panel, so the wheel leaves it unscrolled.
		Run("click selectStep:S1", "frames 30", "mouse 100 300", "layout theContent ContentHeight=100", "wheel -0.1");
		Assert.Equal(0, Get("theContent").style.Computed.ScrollTop);
		Run("layout theContent ContentHeight=2000", "wheel -0.1");
		// With 2000 of content, a wheel step of -0.1 scrolls 25 pixels down.
		Assert.Equal(25, Get("theContent").style.Computed.ScrollTop);
		Run("wheel -100");
		// A huge step stops inside the content rather than running past its height.
		Assert.True(Get("theContent").style.Computed.ScrollTop > 1000 && Get("theContent").style.Computed.ScrollTop < 2000);
		Run("wheel 100");
		// Scrolling back up stops at 0.
		Assert.Equal(0, Get("theContent").style.Computed.ScrollTop);
	}
}

public class RightMenuTests : LessonTest
{
	[Fact]
	public void TogglesReachTheModeManager()
	{
		Run("click ToggleZoom", "click ToggleNav", "click ToggleLaser");
		ModeManager modes = ModeManager.Instance;
		// Each toggle flips its mode once: zoom ends up off, controller and laser on.
		Assert.False(modes.UserWantsZoom());
		Assert.True(modes.UserWantsController() && modes.UserWantsLaser());
		// The toggle image follows the controller state, active or inactive.
		Assert.Equal("ExtraHtml/images/controlActive.png", Get("ToggleNavImg")["src"]);
		Run("click ToggleNav");
		Assert.False(modes.UserWantsController());
		Assert.Equal("ExtraHtml/images/controlInactive.png", Get("ToggleNavImg")["src"]);
	}

	[Fact]
	public void LanguageIsSavedAndTheLessonReloadsInPortuguese()
	{
		// The language index is saved as LangPref and every panel reloads in the chosen language.
		Run("click SetLanguage:1", "frames 3");
		Assert.Equal(1, PlayerPrefs.GetInt("LangPref"));
		Assert.Contains("<div class=\"contentTitle\">Índice</div>", Body("MainContentHTML"));
		Assert.Contains("Configurações", Body("RightContent"));
		Assert.Contains("Primeiros passos", Body("LessonHeaders"));
	}

	[Fact]
	public void InfoPanelShowsFullScreenAndCloses()
	{
		Run("click ShowInfoPanel");
		Assert.Contains("Lesson viewer, version 2.2.", Body("FullScreenMessage"));
		Run("click CloseMessage", "frames 1");
		Assert.DoesNotContain(WorldUI.all, u => u.gameObject.name == "FullScreenMessage");
		// Left open, the info panel closes by itself within 6001 frames.
		Run("click ShowInfoPanel", "frames 6001");
		Assert.DoesNotContain(WorldUI.all, u => u.gameObject.name == "FullScreenMessage");
	}

	[Fact]
	public void RegistrationPanelSavesTheEditedKeyInfo()
	{
		SecurityHelper.SaveKeyInfoFromFile("D1", "", "", "", "", "", "", "Ana", "Silva", "ana@example.com", "", "");
		Run("click ShowRegisterInfo", "frames 1");
		Assert.Equal("Ana", Get("firstName").innerHTML);
		// The typed X is added to the first field, the district; saving writes the file, sets
		// kyInfChng and closes the panel.
		Run("type X", "frames 1", "click SaveRegistration", "frames 1");
		// Entries are name=value strings in a fixed order, with lastName at index 8.
		Assert.Equal("district=D1X", SecurityHelper.GetKeyInfoFromFile()[0]);
		Assert.Equal("lastName=Silva", SecurityHelper.GetKeyInfoFromFile()[8]);
		Assert.Equal(1, PlayerPrefs.GetInt("kyInfChng"));
		Assert.DoesNotContain(WorldUI.all, u => u.gameObject.name == "FullScreenMessage");
	}

	[Fact]
	public void ResolutionListAndFullScreenSwitchTheScreen()
	{
		Run("click ToggleResolutionChoices");
		Assert.Equal("block", Get("ResolutionChoices").style.display);
		// The current resolution is listed first, at index 0, in #c94023.
		Assert.Contains("<div action=\"SetResolutionIndex:0\" style=\"color:#c94023; font-size:12px;\">1024x768</div>", Body("RightContent"));
		// Index 7 is 1920x1080; once applied, it becomes the first entry of the list.
		Run("click SetResolutionIndex:7", "frames 3");
		Assert.Equal("1920x1080", Screen.width + "x" + Screen.height);
		Assert.Contains("<div action=\"SetResolutionIndex:0\" style=\"color:#c94023; font-size:12px;\">1920x1080</div>", Body("RightContent"));
		Run("click ToggleFullscreen", "frames 3");
		Assert.True(Screen.fullScreen);
		Assert.Contains("<img id=\"ToggleFullscreen\" src=\"ExtraHtml/images/controlActive.png\">", Body("RightContent"));
		Run("click ToggleFullscreen", "frames 3");
		// Leaving full screen sets 1440x810 in a window rather than going back to 1920x1080.
		Assert.Equal("1440x810 False", Screen.width + "x" + Screen.height + " " + Screen.fullScreen);
	}

	[Fact]
	public void ProToolsGoToTheFirstLevelWithTheRequest()
	{
		Run("click ShowProTools", "frames 2");
		Assert.NotNull(GameObject.Find("RequestInAppKey"));
		// Pro tools load level 0 and carry a RequestInAppKey object into it.
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void SliderValuesReachTheLessonManager()
	{
		Run("send RightHtmlRenderArea ShowHtml", "frames 30", "mouse 900 300", "layout ZoomSlider PixelWidth=200");
		// With the slider 200 pixels wide, a press at 50 gives 0.25 and the knob turns active; the
		// drag to 150 gives 0.75, shown as a 75% bar.
		UI.MouseDown(Get("ZoomSlider"), 50);
		Assert.Equal("ExtraHtml/images/knobActv.png", Get("ZoomSlider").childNodes[1].style.backgroundImage);
		UI.MouseMove(Get("ZoomSlider"), 150);
		UI.MouseUp(Get("ZoomSlider"));
		UI.MouseMove(Get("ZoomSlider"), 100); // the button is up: hovering moves nothing
		Assert.Equal("75%", Get("ZoomSlider").childNodes[0].style.width);
		Assert.Equal("ExtraHtml/images/knob.png", Get("ZoomSlider").childNodes[1].style.backgroundImage);
		Assert.Contains("Slider ZoomSlider = 0.25\nSlider ZoomSlider = 0.75", log.ToString().Replace("\r", ""));
	}

	[Fact]
	public void SpecificContentAndMenuSwapInThePanel()
	{
		Run("click SetSpecificHtml", "frames 1");
		Assert.Contains("Settings", Body("RightContent"));
		Assert.True(GameObject.Find("MenuSpecificControlBtn") != null);
		Run("click SetContentAsSpecific");
		Assert.Contains("GraphImage", Body("RightContent"));
		// After hiding and showing again, twenty frames bring the panel fully in, at 1.
		Run("click HideSpecificContent", "click ShowSpecificContent", "frames 20");
		Assert.Contains("<img id=\"GraphImage\" src=\"\">", Body("RightContent"));
		Assert.Equal(1f, RightArea.GetHtmlShowingPercentage());
		Assert.True(GameObject.Find("MenuSpecificControlBtn") != null);
		Run("click SetContentAsMenu");
		Assert.Contains("Settings", Body("RightContent"));
		Run("click SetContentAsSpecific");
		Assert.Contains("GraphImage", Body("RightContent"));
		Assert.Contains("Lesson custom HTML is about to be shown", log.ToString());
		// Hiding for forty frames slides the panel out, puts the menu back and removes the
		// menu-specific button.
		Run("click HideSpecificContent", "frames 40");
		Assert.Contains("Settings", Body("RightContent"));
		Assert.Equal(0f, RightArea.GetHtmlShowingPercentage());
		Assert.Null(GameObject.Find("MenuSpecificControlBtn"));
		Run("click SetSpecificHtml", "click SetContentAsSpecific");
		// A null specific page falls back to the menu, whose resolution picker is shown.
		Html.GetComponent<RightSideHtmlsManager>().SetSpecificHtml(null);
		Assert.Equal("block", Get("ResolutionPicker").style.display);
		Run("click IncreaseFontSize");
		// Font changes still reach the menu after that: 21px, as in the earlier font test.
		Assert.Contains("<div style=\"font-size:21px;\">Settings</div>", Body("RightContent"));
	}

	[Fact]
	public void TheMenuHidesItselfUnlessItsHandleIsHeld()
	{
		// While the handle is held the menu stays shown; once released it hides within 300 frames.
		Run("send RightHtmlRenderArea ShowHtml", "send RightDragHandle OnPress true", "frames 300");
		Assert.Equal(1f, RightArea.GetHtmlShowingPercentage());
		Run("send RightDragHandle OnPress false", "frames 300");
		Assert.Equal(0f, RightArea.GetHtmlShowingPercentage());
	}
}

public class AppRuleTests : EngineTest
{
	[Fact]
	public void KeyFilesRoundTripAndAreNullWhenMissing()
	{
		// Both readers return null when their file is missing.
		Assert.Null(SecurityHelper.GetPKFromTxtFile());
		Assert.Null(SecurityHelper.GetKeyInfoFromFile());
		File.WriteAllText(Path.Combine(folder, "ProductKey.txt"), " KEY-1 \n");
		// The key is read with surrounding spaces and the newline trimmed.
		Assert.Equal("KEY-1", SecurityHelper.GetPKFromTxtFile());
		SecurityHelper.SaveKeyInfoFromFile("d", "s", "c", "st", "ci", "it", "pt", "Ana", "Silva", "a@b", "1", "2000");
		Assert.Equal("class=c", SecurityHelper.GetKeyInfoFromFile()[2]);
		// Twelve values are saved as twelve name=value entries, the third being class.
		Assert.Equal(12, SecurityHelper.GetKeyInfoFromFile().Count);
		Assert.Equal("plain", SecurityHelper.Decrypt(SecurityHelper.Encrypt("plain", "k"), "k"));
	}

	[Fact]
	public void MessagesFollowTheLanguage()
	{
		Assert.Equal("Index", LanguageManager.GetMessage("INDEX_HEADER"));
		GlobalSettings.languageIndex = 1;
		Assert.Equal("Índice", LanguageManager.GetMessage("INDEX_HEADER"));
		// A key with no message comes back unchanged.
		Assert.Equal("NO_SUCH_KEY", LanguageManager.GetMessage("NO_SUCH_KEY"));
		GlobalSettings.languageIndex = 0;
	}

	[Fact]
	public void ANewRunStartsInTheSavedLanguage()
	{
		// The child process keeps its files in PersistentData beside the test assembly, so they
		// are deleted whatever the result.
		string data = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		try
		{
			// The first run switches to language 1; the second must start in it without being
			// told.
			Assert.Contains("Getting started", NewRun("frames 2\nshow\nclick SetLanguage:1\nframes 2\n"));
			string shown = NewRun("frames 2\nshow\n");
			Assert.Contains("Primeiros passos", shown);
			Assert.Contains("Configurações", shown);
			Assert.Contains("<div class=\"contentTitle\">Índice</div>", shown);
		}
		finally { Directory.Delete(data, true); }
	}

	/// <summary>The example in a process of its own, its files in PersistentData beside it.</summary>
	static string NewRun(string input)
	{
		// Runs the built Example.dll on the Tutorial scene with both standard streams redirected.
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" Tutorial") { RedirectStandardInput = true, RedirectStandardOutput = true };
		using (Process run = Process.Start(start))
		{
			// Closing standard input ends the child's command loop, so it leaves after the last
			// command.
			run.StandardInput.Write(input);
			run.StandardInput.Close();
			// The output is read to the end before waiting, so a full output pipe cannot keep the
			// child from exiting.
			string output = run.StandardOutput.ReadToEnd();
			run.WaitForExit();
			return output;
		}
	}

	[Fact]
	public void ReferencesAreTheSceneObjectsOfThatName()
	{
		GameObject camera = new GameObject("Camera");
		Assert.Same(camera, ReferenceManager.GetReference("Camera"));
		// An inactive object is not returned, even though it still exists.
		camera.SetActive(false);
		Assert.Null(ReferenceManager.GetReference("Camera"));
	}
}
