// The Installer scene (see Scenes.cs): the InstallerSystem with its four panels (hidden until a button
// shows one, each with a line of text; the packages panel lists the packages in a scroll list), a
// progress line, and one object per button as NGUI has them: the host clicks one with
// `send <button> OnClick`.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>What the installer is started with (Program.Main takes them from its command line); null keeps the inspector's value.</summary>
	public static string installerPackage, installerFolder;

	public static void Installer()
	{
		Add<Camera>("Camera").tag = "MainCamera";
		InstallerSystem system = Add<InstallerSystem>("InstallerSystem");
		system.packagePath = installerPackage ?? system.packagePath;
		system.installFolder = installerFolder ?? system.installFolder;
		system.selectPackagesPanel = Panel("SelectPackagesPanel", "Packages: the lesson viewer");
		ScrollList(system.selectPackagesPanel.transform, "Packages", new[] { "LessonViewer", "Lessons", "Tutorial" });
		system.termsOfUsePanel = Panel("TermsOfUsePanel", "Terms of use: for the schools that hold a licence.");
		system.installingPanel = Panel("InstallingPanel", "Installing...");
		system.finishedPanel = Panel("FinishedPanel", "Installed.");
		system.progressText = Add<Text>("Progress");
		Add<InstallerButtonChoose>("Choose").installerSystem = system;
		Add<InstallerButtonTermsOfUse>("TermsOfUse").installerSystem = system;
		Add<InstallerButtonInstall>("Install").installerSystem = system;
		Add<InstallerButtonOpen>("Open").installerSystem = system;
		Add<InstallerButtonHiperlink>("Hiperlink");
		Add<InstallerButtonMinimize>("Minimize");
		Add<InstallerButtonExit>("Exit");
	}

	static GameObject Panel(string name, string text)
	{
		Text line = Add<Text>(name);
		line.text = text;
		line.gameObject.SetActive(false);
		return line.gameObject;
	}
}
