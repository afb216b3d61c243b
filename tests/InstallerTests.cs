/*
 * Drives the Installer scene's buttons through commands and checks their effects on files, panels,
 * the main window and quitting. The constructor points HOME at the test folder, creates a Desktop
 * inside it and sets the package, install folder and result file to paths in that folder, all
 * before the level loads, so the scene starts with them. Dispose restores each static the tests
 * change, using the HOME value and analytics URL captured when the fields were initialized.
 * MakePackage writes the zip that Install unpacks, so the unpacking and opening tests call it
 * first.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using Xunit;

/// <summary>Starts the example's Installer scene with a package, an install folder and a result file in the test's folder; HOME is the test's folder, with a Desktop.</summary>
public class InstallerTests : EngineTest
{
	/// <summary>
	/// Field initializers run before the constructor body, so these hold the values from before
	/// HOME and the analytics URL are changed.
	/// </summary>
	readonly string home = Environment.GetEnvironmentVariable("HOME"), url = AnalyticsManager.serviceURL;
	string Installed { get { return Path.Combine(folder, "Installed"); } }

	public InstallerTests()
	{
		// Set first, so the Desktop created next, where the shortcut is later expected, lies
		// inside the test folder.
		Environment.SetEnvironmentVariable("HOME", folder);
		Directory.CreateDirectory(Path.Combine(folder, "Desktop"));
		Scenes.installerPackage = Path.Combine(folder, "package.zip");
		Scenes.installerFolder = Installed;
		InstallerService.outputFilePath = Path.Combine(folder, "result.txt");
		Scenes.Register();
		Application.LoadLevel("Installer");
		Engine.Frames(1);
	}

	public override void Dispose()
	{
		XApplication.SetWindowMode(XApplication.WindowMode.Normal);
		Environment.SetEnvironmentVariable("HOME", home);
		Scenes.installerPackage = Scenes.installerFolder = null;
		InstallerService.outputFilePath = "installer_result.txt";
		AnalyticsManager.serviceURL = url;
		base.Dispose();
	}

	static void Run(params string[] commands) { foreach (string c in commands) Program.Run(c); }
	static bool Shown(string panel) { return GameObject.Find(panel) != null; }
	static string Progress { get { return GameObject.Find("Progress").GetComponent<UnityEngine.UI.Text>().text; } }

	/// <summary>The package: a program (a shell script that leaves "opened.txt" where it runs) and a data file.</summary>
	void MakePackage()
	{
		// Entries are written in this order, so App.exe is unpacked first and the data file
		// second, which gives the progress steps checked below.
		using (ZipOutputStream output = new ZipOutputStream(File.Create(Scenes.installerPackage)))
			foreach (string[] entry in new[] { new[] { "App.exe", "#!/bin/sh\necho opened > opened.txt\n" }, new[] { "data/lesson.txt", "lesson 1" } })
			{
				output.PutNextEntry(new ZipEntry(entry[0]));
				byte[] bytes = Encoding.UTF8.GetBytes(entry[1]);
				output.Write(bytes, 0, bytes.Length);
			}
	}

	[Fact]
	public void ThePackageListIsSizedItsScrollbarShownWhenTallerAndItsPositionHeld()
	{
		Run("send Choose OnClick", "frames 1");
		RectTransform list = GameObject.Find("PackagesList").GetComponent<RectTransform>();
		Assert.Equal(198f, list.rect.height);
		Assert.Equal(6f, list.GetComponent<UnityEngine.UI.VerticalLayoutGroup>().spacing);
		CanvasGroup bar = GameObject.Find("PackagesScrollbar").GetComponent<CanvasGroup>();
		Assert.True(bar.alpha == 0 && !bar.interactable);
		UnityEngine.UI.ScrollRect scroll = GameObject.Find("PackagesScroll").GetComponent<UnityEngine.UI.ScrollRect>();
		Run("scroll PackagesScroll 0.2", "frames 1");
		Assert.Equal(1f, scroll.verticalNormalizedPosition);
		Run("frames 9", "scroll PackagesScroll 0.2", "frames 1");
		Assert.Equal(0.2f, scroll.verticalNormalizedPosition);
		Run("size PackagesList/LessonViewer 400 100", "frames 1");
		Assert.Equal(330f, list.rect.height);
		Assert.True(bar.alpha == 1 && bar.interactable);
	}

	[Fact]
	public void ChooseAndTermsOfUseShowTheirPanels()
	{
		Assert.False(Shown("SelectPackagesPanel") || Shown("TermsOfUsePanel"));
		Run("send Choose OnClick");
		Assert.True(Shown("SelectPackagesPanel"));
		Run("send TermsOfUse OnClick");
		Assert.True(Shown("TermsOfUsePanel"));
		Assert.False(Shown("SelectPackagesPanel"));
	}

	[Fact]
	public void InstallUnpacksThePackageWithProgressAndMakesTheShortcut()
	{
		MakePackage();
		Run("send Install OnClick");
		Assert.True(Shown("InstallingPanel"));
		// Progress is already shown right after the click: one entry of two done gives 50%.
		Assert.Equal("App.exe 50%", Progress);
		Run("frames 3");
		// Three frames finish the second entry: 2 of 2 is 100%, and the finished panel replaces
		// the installing one.
		Assert.Equal("data/lesson.txt 100%", Progress);
		Assert.True(Shown("FinishedPanel") && !Shown("InstallingPanel"));
		Assert.Equal("lesson 1", File.ReadAllText(Path.Combine(Installed, "data", "lesson.txt")));
		string exe = Path.Combine(Installed, "App.exe");
		// The shortcut is an internet-shortcut text whose URL and icon both point at the installed
		// program, written as App.url after a backslash on the desktop path.
		Assert.Equal("[InternetShortcut]\nURL=" + exe + "\nIconIndex=0 \nIconFile=" + exe, File.ReadAllText(XEnvironment.desktopPath + "\\App.url"));
	}

	[Fact]
	public void OpenStartsTheInstalledProgram()
	{
		MakePackage();
		Run("send Install OnClick", "frames 3");
		// Windows runs an .exe as it is; here the unpacked script needs the execute bit that a zip does not carry.
		if (!OperatingSystem.IsWindows()) File.SetUnixFileMode(Path.Combine(Installed, "App.exe"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
		Run("send Open OnClick");
		string opened = Path.Combine(Installed, "opened.txt");
		// The program runs in its own process, so the test polls up to 100 times at 50 ms, about
		// five seconds, for its output file.
		for (int i = 0; i < 100 && !File.Exists(opened); i++) System.Threading.Thread.Sleep(50);
		Assert.Equal("opened\n", File.ReadAllText(opened));
	}

	[Fact]
	public void HiperlinkOpensItsUrl()
	{
		Run("send Hiperlink OnClick");
		// OpenURL is recorded rather than performed, so the call list can be compared exactly.
		Assert.Equal(new[] { "OpenURL http://dradevo.example" }, Application.recordedCalls);
	}

	[Fact]
	public void MinimizeMinimizesTheMainWindow()
	{
		Assert.False(XProcess.current.IsMinimized());
		Run("send Minimize OnClick");
		Assert.True(XProcess.current.IsMinimized());
	}

	[Fact]
	public void ExitLeavesTheCodeSendsTheEventsAndQuitsOnTheAnswer()
	{
		using (StandInServer server = new StandInServer())
		{
			AnalyticsManager.serviceURL = server.url + "analytics";
			AnalyticsManager.OnSelectScene("Tutorial");
			Run("send Exit OnClick");
			// The result file gets the true code at the click, before any quitting happens.
			Assert.Equal(InstallerService.CODE_TRUE, File.ReadAllText(InstallerService.outputFilePath));
			Assert.False(Engine.hasQuit);
			// Quitting waits for the analytics answer: the single posted event ends with the scene
			// name and 0.02, and only then has the engine quit.
			Run("frames 2");
			Assert.EndsWith("SelectScene;Tutorial;0.02", Assert.Single(server.analytics));
			Assert.True(Engine.hasQuit);
		}
	}

	[Fact]
	public void ExitCompletesWhenTheCollectorIsDown()
	{
		// Port 0 asks the system for a free port; stopping the listener leaves nothing there, so
		// the analytics post is refused.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		AnalyticsManager.serviceURL = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/analytics";
		probe.Stop();
		Run("send Exit OnClick", "frames 2");
		Assert.Equal(InstallerService.CODE_TRUE, File.ReadAllText(InstallerService.outputFilePath));
		// The failure is logged and exit still writes the result and quits.
		Assert.Contains("Analytics not sent", log.ToString());
		Assert.True(Engine.hasQuit);
	}

	[Fact]
	public void AMissingPackageOrProgramIsOnlyReported()
	{
		// Without the zip, Install reports the missing path in the progress text and creates no
		// install folder.
		Run("send Install OnClick", "frames 2");
		Assert.Equal("Package not found: " + Scenes.installerPackage, Progress);
		Assert.False(Directory.Exists(Installed) || Shown("FinishedPanel"));
		Run("send Open OnClick");
		// Open only warns when the program is not installed.
		Assert.Contains("Warning: '" + Path.Combine(Installed, "App.exe") + "' is not installed!", log.ToString());
	}

	/// <summary>
	/// A Windows API, used here to read the main window's rectangle as left, top, right and bottom.
	/// </summary>
	[DllImport("user32")] static extern bool GetWindowRect(IntPtr hWnd, int[] rect);

	[Fact]
	public void WindowModeAndPositionGoToTheMainWindow()
	{
		int[] rect = new int[4];
		XApplication.SetPosition(10, 20, 800, 600);
		XApplication.SetPosition(30, 40);
		GetWindowRect(XProcess.current.mainWindowHandle, rect);
		// The second SetPosition moves the window but keeps the 800 by 600 size from the first: 30
		// + 800 = 830 and 40 + 600 = 640.
		Assert.Equal(new[] { 30, 40, 830, 640 }, rect);
		XApplication.SetWindowMode(XApplication.WindowMode.Minimized);
		// Focus does not restore a minimized window; only Maximized does.
		XApplication.Focus();
		Assert.True(XProcess.current.IsMinimized());
		XApplication.SetWindowMode(XApplication.WindowMode.Maximized);
		Assert.False(XProcess.current.IsMinimized());
	}
}
