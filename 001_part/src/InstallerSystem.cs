using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The installer screen: one panel shows at a time. Install unpacks packagePath into installFolder
/// and then puts a desktop shortcut named shortcutName to the program executableName inside it.
/// </summary>
public class InstallerSystem : MonoBehaviour
{
	public GameObject selectPackagesPanel;
	public GameObject termsOfUsePanel;
	public GameObject installingPanel;
	public GameObject finishedPanel;
	public Text progressText;

	public string packagePath = "package.zip";
	public string installFolder = "Installed";
	public string executableName = "App.exe";
	public string shortcutName = "App";

	public void ShowSelectPackages()
	{
		ShowPanel(selectPackagesPanel);
	}

	public void ShowTermsOfUse()
	{
		ShowPanel(termsOfUsePanel);
	}

	/// <summary>
	/// Files already in installFolder are kept unless _override is set. A missing package only puts
	/// a message into progressText.
	/// </summary>
	public void Install(bool _override)
	{
		ShowPanel(installingPanel);
		if(!XFile.Exists(packagePath))
		{
			SetProgress("Package not found: " + packagePath);
			return;
		}

		XDirectory.Create(installFolder);
		XCompression.Decompress(packagePath, installFolder, _override, delegate(string currentFile, float currentProgress)
		{
			SetProgress(currentFile + " " + Mathf.RoundToInt(currentProgress * 100.0f) + "%");
			if(currentProgress >= 1.0f)
			{
				XShortcut.Create(ExecutablePath(), shortcutName);
				ShowPanel(finishedPanel);
			}
		});
	}

	/// <summary>
	/// Starts the installed program; when it is not there, only logs a warning.
	/// </summary>
	public void OpenApplication()
	{
		string path = ExecutablePath();
		if(!XFile.Exists(path))
		{
			Debug.LogWarning("'" + path + "' is not installed!");
			return;
		}
		XProcess.Start(path);
	}

	private string ExecutablePath()
	{
		return XPath.Combine(System.IO.Path.GetFullPath(installFolder), executableName);
	}

	private void SetProgress(string text)
	{
		if(progressText != null)
			progressText.text = text;
	}

	private void ShowPanel(GameObject panel)
	{
		foreach(GameObject each in new GameObject[] { selectPackagesPanel, termsOfUsePanel, installingPanel, finishedPanel })
		{
			if(each != null)
				each.SetActive(each == panel);
		}
	}
}
