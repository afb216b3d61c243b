/*
 * Drives the example's main menu, built with PowerUI, through text commands run by Program.Run,
 * and checks element styles, saved preferences, recorded host calls and GUI boxes. Each test
 * starts from a freshly loaded Main scene with the scene list reset, and Dispose puts the purchase
 * count and resolution back. Purchases go through Unibiller, and a test marks an item as paid with
 * SetPurchaseCountForTest before the menu reads it. Timings are counted in frames, so each "frames
 * N" command sets how far a tween, load or dialog has got.
 */
using System.Linq;
using PowerUI;
using UnityEngine;
using Xunit;

/// <summary>Starts the example's Main scene (the main menu) and drives it with the example's own commands.
/// Every item answers unpaid unless a test pays for it itself.</summary>
public class MainMenuTests : EngineTest
{
	/// <summary>
	/// Text and full-screen rectangle of the box drawn when a purchase fails.
	/// </summary>
	const string Refused = "box \"The purchase could not be completed.\" (0, 0, 1024, 768)";

	public MainMenuTests()
	{
		// Clears the cached scene list so the menu rebuilds it for this test.
		UIMainDemoHtmlCreator._enabledScenes = null;
		Scenes.Register();
		Application.LoadLevel("Main");
		Engine.Frames(3);
	}

	public override void Dispose()
	{
		UIMainDemoHtmlCreator._enabledScenes = null;
		// Puts back the paid count a test may have set, so the next test sees the item as unpaid.
		Unibiller.SetPurchaseCountForTest("SistemaSolarLangEN", 0);
		Screen.SetResolution(1024, 768, false);
		base.Dispose();
	}

	static void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }
	static Element Get(string id) { return UI.FindElement(id); }
	/// <summary>
	/// Reads the scene tile's background image, which has a "_locked" suffix when the scene is not
	/// enabled.
	/// </summary>
	static string Image(string scene) { return Get("Scene:" + scene).style.backgroundImage; }

	[Fact]
	public void StartSizesTheFontsLocksTheScenesAndRecordsTheVisit()
	{
		Assert.Equal("24px", Get("Scene:Tutorial").parentNode.childNodes[2].style.fontSize);
		Assert.Equal("36px", Get("Scene:Tutorial").parentNode.childNodes[1].style.fontSize);
		Assert.Equal("images/Tutorial.png", Image("Tutorial"));
		Assert.Equal("images/CorpoHumanoMain_locked.png", Image("CorpoHumanoMain"));
		Assert.Equal("images/Geometria_locked.png", Image("Geometria"));
		// The lock state is also saved as a preference, keyed by scene name.
		Assert.Equal("disabled", PlayerPrefs.GetString("SistemaSolar"));
		string saved = AnalyticsManager.serviceURL;
		using (StandInServer server = new StandInServer())
		{
			AnalyticsManager.serviceURL = server.url + "analytics";
			// Sends the queued events to the local server; the Main visit shows up as a
			// SelectScene event.
			AnalyticsManager.SendEventsDataToServer(null);
			Engine.Frames(2);
			AnalyticsManager.serviceURL = saved;
			Assert.Contains("SelectScene;Main;", server.analytics.Single());
		}
	}

	[Fact]
	public void ArrowsTweenTheSectionsAndHideAtTheEnds()
	{
		// The first 110 frames leave time for the menu before the click; 12 frames into the tween,
		// the sections are between their ends.
		Run("frames 110", "click ScrollRight", "frames 12");
		Assert.InRange(float.Parse(Get("sections").style.left.TrimEnd('%')), -27f, -1f);
		Run("frames 18");
		// The background moves half as far as the sections, and once the right end is reached only
		// the left arrow shows.
		Assert.Equal("-28%|-14%|block|none", Get("sections").style.left + "|" + Get("background").style.left + "|" + Get("ScrollLeft").style.display + "|" + Get("ScrollRight").style.display);
		Run("click ScrollLeft", "frames 30");
		Assert.Equal("0%|none|block", Get("sections").style.left + "|" + Get("ScrollLeft").style.display + "|" + Get("ScrollRight").style.display);
	}

	[Fact]
	public void ExpandShowsTheIndexOfTheHeadersAndTheWheelScrollsIt()
	{
		string index = Get("ContentIndex0").innerHTML;
		// Headers are numbered by level, such as "2." and "1.2.", and each step carries a
		// SceneStep action naming its scene and step id.
		Assert.Contains("<span style='font-size:0.7em;'>2. </span>Graphs</div>", index);
		Assert.Contains("<span style='font-size:0.7em;'>1.2. </span>Notes</div>", index);
		Assert.Contains("<div class='indexStep' action='SceneStep:2:S3' id='S3'>Taking notes</div>", index);
		Run("click Expand:Index0", "layout Index0Scrollable ContentHeight=1000");
		Assert.Equal("inline-block|inline-block", Get("Index0").style.display + "|" + Get("Index0Hide").style.display);
		Run("wheel -1");
		// Each wheel notch scrolls 250 px; after three the offset stops at 544 because of the 1000
		// px content height, and one notch back gives 294.
		Assert.Equal(250, Get("Index0Scrollable").style.Computed.ScrollTop);
		Run("wheel -1", "wheel -1");
		Assert.Equal(544, Get("Index0Scrollable").style.Computed.ScrollTop);
		Run("wheel 1");
		Assert.Equal(294, Get("Index0Scrollable").style.Computed.ScrollTop);
		Run("click Hide:Index0");
		Assert.Equal("none|none", Get("Index0").style.display + "|" + Get("Index0Hide").style.display);
	}

	[Fact]
	public void TheFreeSceneShowsTheLoadingPercentageThenLoads()
	{
		Run("click Scene:Tutorial", "frames 3");
		// The loading percentage rises over frames, and the scene loads once it completes.
		Assert.Equal("22%|36px", Get("loadPerc").innerHTML + "|" + Get("loadPerc").style.fontSize);
		Run("frames 2");
		Assert.Equal("67%", Get("loadPerc").innerHTML);
		Run("frames 2");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		Assert.NotNull(HtmlManager.Instance);
	}

	[Fact]
	public void AStepOfTheIndexOpensTheLessonAtThatStep()
	{
		Run("frames 3", "click SceneStep:2:S3", "frames 10");
		Assert.Equal("Tutorial", Application.loadedLevelName);
		// Opening from a step selects that step in the lesson, and the helper object that picked
		// it is gone.
		Assert.Equal("S3", HtmlManager.Instance.GetSelectedStepID());
		Assert.Null(GameObject.Find("SceneInitialStepSelector"));
	}

	[Fact]
	public void ALockedSceneIsRefusedByTheBillerForThreeSeconds()
	{
		Run("click Scene:CorpoHumanoMain", "frames 1");
		Assert.Equal(new[] { Refused }, GUI.drawn);
		// The refusal box stays for about three seconds and then closes, and the menu stays
		// loaded.
		Run("frames 160");
		Assert.Empty(GUI.drawn);
		Assert.Equal("Main", Application.loadedLevelName);
	}

	[Fact]
	public void AnItemlessSceneIsRefusedTooAndLockedScenesNeverLoad()
	{
		Run("send MainMenu BuyItem Nothing", "frames 1");
		Assert.Equal(new[] { Refused }, GUI.drawn);
		// Program.Run refuses these calls with ArgumentException, so a test cannot unlock
		// Geometria this way.
		Assert.Throws<System.ArgumentException>(() => Run("call Unibiller.SetPurchaseCountForTest GeometriaLangEN 1"));
		Assert.Throws<System.ArgumentException>(() => Run("call PlayerPrefs.SetString Geometria enabled"));
		Run("click Scene:Geometria", "frames 200");
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.DoesNotContain("Bought", log.ToString());
	}

	[Fact]
	public void BillerReadyEnablesOnlyWhatATestPaidForOnTheNextVisit()
	{
		Unibiller.SetPurchaseCountForTest("SistemaSolarLangEN", 1);
		Application.LoadLevel("Main");
		Engine.Frames(3);
		// A paid item is enabled on load; unpaid ones stay locked.
		Assert.Equal("images/SistemaSolar.png", Image("SistemaSolar"));
		Assert.Equal("images/CorpoHumanoMain_locked.png", Image("CorpoHumanoMain"));
		Assert.Equal("enabled|disabled", PlayerPrefs.GetString("SistemaSolar") + "|" + PlayerPrefs.GetString("CorpoHumanoMain"));
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void APurchaseATestPaidForReloadsIntoTheFirstLesson()
	{
		Unibiller.SetPurchaseCountForTest("SistemaSolarLangEN", 1);
		Run("click Scene:SistemaSolar", "frames 1");
		Assert.Contains("Bought SistemaSolar", log.ToString());
		Assert.Equal("enabled", PlayerPrefs.GetString("SistemaSolar"));
		// After the purchase the game loads level 1.
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void ExitAndEscapeQuit()
	{
		Run("click closeApplication");
		Assert.Equal(new[] { "Quit" }, Application.recordedCalls);
		Run("key Escape");
		Engine.Frame();
		// Escape only takes effect after the next frame.
		Assert.Equal(new[] { "Quit", "Quit" }, Application.recordedCalls);
	}

	[Fact]
	public void CtrlShiftFSwitchesTheResolution()
	{
		Run("key F", "frames 2");
		Assert.Equal("1024x768 False", Screen.width + "x" + Screen.height + " " + Screen.fullScreen);
		Run("key LeftControl+LeftShift+F", "frames 2");
		// F alone changes nothing; Ctrl+Shift+F switches to full screen, and the fonts scale with
		// it.
		Assert.Equal("5000x5000 True", Screen.width + "x" + Screen.height + " " + Screen.fullScreen);
		Assert.Equal("159px", Get("Scene:Tutorial").parentNode.childNodes[2].style.fontSize);
		Run("key RightControl+RightShift+F", "frames 2");
		// With the right-hand Ctrl and Shift, the resolution switches to windowed 1440x810.
		Assert.Equal("1440x810 False", Screen.width + "x" + Screen.height + " " + Screen.fullScreen);
	}

	[Fact]
	public void PortraitHidesTheExpandEntriesAndTheIndex()
	{
		Run("click Expand:Index0", "screen 600 900", "frames 1");
		// A portrait screen hides the expand entry and the open index.
		Assert.Equal("none|none|none", Get("Plus1").style.display + "|" + Get("Index0").style.display + "|" + Get("Index0Hide").style.display);
		Run("screen 1024 768", "frames 1");
		// Landscape shows the expand entry again.
		Assert.Equal("inline-block", Get("Plus1").style.display);
	}
}
