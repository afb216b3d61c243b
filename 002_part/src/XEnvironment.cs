/*
 * Reads Windows-oriented environment variables and special folders through System.Environment,
 * plus the command-line arguments.
 */
using UnityEngine;
using System;
using UnityEngine.SocialPlatforms;

public static class XEnvironment {
	public static string programFilesPath {
		get {
			// An 8-byte IntPtr means a 64-bit process, and PROCESSOR_ARCHITEW6432 is set for a
			// 32-bit process on 64-bit Windows; either case returns the x86 Program Files folder.
			if (IntPtr.Size == 8 || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))) {
				return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
			} else {
				return Environment.GetEnvironmentVariable("ProgramFiles");
			}
		}
	}

	public static string currentDirectory {
		get {
			return Environment.CurrentDirectory;
		}
	}

	public static string desktopPath {
		get {
			return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
		}
	}
	
	public static string startMenuPath {
		get {
			return Environment.GetFolderPath(Environment.SpecialFolder.StartMenu);
		}
	}

	public static string[] commandLineArguments {
		get {
			return Environment.GetCommandLineArgs();
		}
	}
}
