/*
 * Wraps System.Diagnostics.Process to start executables and to query or change a process's main
 * window through user32 calls. Start(path) splits the path into a directory and a file name, then
 * hands them to the three-argument Start. That overload runs the file with its own directory as
 * the working directory. The getters fall back to defaults when no process is held, so the window
 * calls then receive IntPtr.Zero.
 */
using UnityEngine;
using System.Diagnostics;

public class XProcess {
	private Process process = null;

	public XProcess(Process process = null) {
		this.process = process;
	}

	public static XProcess Start(string path, string arguments = "") {
		string directory = XPath.GetDirectory(path);
		string executable = XPath.GetFileName(path, XPath.FileType.WithExtension);
		return Start(directory, executable, arguments);
	}

	public static XProcess Start(string directory, string executable, string arguments) {
		ProcessStartInfo psInfo = new ProcessStartInfo();
		psInfo.FileName = XPath.Combine(directory, executable);
		// The working directory is the executable's own folder, so relative paths used by the
		// started program resolve against it.
		psInfo.WorkingDirectory = directory;
		if(!arguments.IsEmpty()) {
			psInfo.Arguments = arguments;
		}
		return new XProcess(Process.Start(psInfo));
	}

	/// <summary>
	/// Each read creates a new wrapper around a fresh Process object for the running process.
	/// </summary>
	public static XProcess current {
		get {
			return new XProcess(Process.GetCurrentProcess());
		}
	}

	public bool hasExited {
		get {
			if(process != null) {
				return process.HasExited;
			}
			return false;
		}
	}

	public string name {
		get {
			if(process != null) {
				return process.ProcessName;
			}
			return null;
		}
	}

	public System.IntPtr mainWindowHandle {
		get {
			if(process != null) {
				return process.MainWindowHandle;
			}
			return System.IntPtr.Zero;
		}
	}

	public enum WindowMode {
		Normal,
		Minimized,
		Maximized,
	}

	[System.Runtime.InteropServices.DllImport("user32")]
	private static extern bool ShowWindow(System.IntPtr hWnd, int nCmdShow);
	[System.Runtime.InteropServices.DllImport("user32")]
	private static extern bool SetForegroundWindow(System.IntPtr hWnd);
	[System.Runtime.InteropServices.DllImport("user32")]
	private static extern bool IsIconic(System.IntPtr hWnd);

	public void SetWindowMode(WindowMode mode) {
		// SW_MINIMIZE, SW_MAXIMIZE, else SW_RESTORE
		ShowWindow(mainWindowHandle, mode == WindowMode.Minimized ? 6 : mode == WindowMode.Maximized ? 3 : 9);
	}

	public void Focus() {
		SetForegroundWindow(mainWindowHandle);
	}

	public bool IsMinimized() {
		return IsIconic(mainWindowHandle);
	}
}
