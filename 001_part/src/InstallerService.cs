using UnityEngine;

/// <summary>
/// What the installer hands back to the program that started it: on exit it writes a code into
/// outputFilePath (relative to the current directory unless rooted).
/// </summary>
public static class InstallerService
{
	public static string outputFilePath = "installer_result.txt";
	public const string CODE_TRUE = "1";
}
