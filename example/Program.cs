// The start: does the part of the host (Unity's player) and no more. It registers the scenes that
// Scenes builds, loads the one named on the command line, and reads commands from standard input,
// one a line:
//   frames N                      run N frames
//   click <id-or-action>          press and release the mouse on a document element
//   send <object> <method> [arg]  SendMessage to a scene object, as an NGUI button or the engine would
//   key <KeyCode>[+<KeyCode>...]  the keys are down together during the next frame
//   type <text> / gui <label>     IMGUI: type into the focused field / press the button with that label
//   show                          print the level, the screen, every open document's body, what IMGUI drew,
//                                 the active uGUI texts, lists, scroll views and canvas groups, the main
//                                 window (user32 stand-in) and the URLs, page scripts and quits recorded
//   layout <id> <Number>=<value>  set a layout number of an element (ContentHeight, PixelWidth, ...)
//   layout <id>                   print the layout numbers of an element (ScrollTop, ...)
//   mouse <x> <y>                 put the pointer at a screen point (pixels from the bottom left)
//   wheel <amount>                turn the mouse wheel during the next frame
//   screen <width> <height>       resize the window (a width under the height is portrait)
//   active <path> true|false      set a scene object active or not, as ticking it in the editor would ("Parent/Child"; the first name active)
//   size <path> <w> <h>           set the size of an object's RectTransform, as the host's layout would
//   scroll <object> <position>    drag a ScrollRect to a vertical position (0 bottom, 1 top)
//   received                      print every request the stand-in servers received
// In any command, {server} stands for the stand-in servers' root URL (e.g. {server}keyinfo?).
// The Installer is started with its package zip, install folder and result file:
//   Installer [<package.zip> [<installFolder> [<outputFile>]]]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

public static class Program
{
	/// <summary>The stand-in servers the app's service URLs point at.</summary>
	public static StandInServer server;

	public static int Main(string[] args)
	{
		// The app's servers are settings: they point at the stand-in servers on this machine.
		server = new StandInServer();
		BookcaseSecurityHandler.serviceURL = server.url + "authenticator?";
		AnalyticsManager.serviceURL = server.url + "analytics";
		if (args.Length > 1) Scenes.installerPackage = args[1];
		if (args.Length > 2) Scenes.installerFolder = args[2];
		if (args.Length > 3) InstallerService.outputFilePath = args[3];
		Scenes.Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "Main");
		Engine.Frame();
		string line;
		while (!Engine.hasQuit && (line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("! " + e.Message); }
		}
		Engine.Frames(1);
		return 0;
	}

	/// <summary>Carries out one command line.</summary>
	public static void Run(string line)
	{
		if (server != null) line = line.Replace("{server}", server.url);
		string[] words = line.Split(new[] { ' ' }, 2);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0])
		{
			case "frames": Engine.Frames(int.Parse(rest)); break;
			case "click": Click(rest); break;
			case "send": Send(rest.Split(new[] { ' ' }, 3)); break;
			case "key": foreach (string key in rest.Split('+')) Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key)); break;
			case "type": GUI.QueueType(rest); break;
			case "gui": GUI.QueueButton(rest); break;
			case "show": Show(); break;
			case "layout": Layout(rest.Split(' ', '=')); break;
			case "mouse": Input.mousePosition = new Vector3(float.Parse(rest.Split(' ')[0]), float.Parse(rest.Split(' ')[1]), 0); break;
			case "wheel": Input.SetAxis("Mouse ScrollWheel", float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture)); Engine.Frame(); Input.SetAxis("Mouse ScrollWheel", 0); break;
			case "active": FindPath(rest.Split(' ')[0]).SetActive(bool.Parse(rest.Split(' ')[1])); break;
			case "size": FindPath(rest.Split(' ')[0]).GetComponent<RectTransform>().sizeDelta = new Vector2(float.Parse(rest.Split(' ')[1]), float.Parse(rest.Split(' ')[2])); break;
			case "scroll": FindPath(rest.Split(' ')[0]).GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition = float.Parse(rest.Split(' ')[1], System.Globalization.CultureInfo.InvariantCulture); break;
			case "received": lock (server.received) foreach (string r in server.received) Console.WriteLine("[server] " + r); break;
			case "screen": Screen.SetResolution(int.Parse(rest.Split(' ')[0]), int.Parse(rest.Split(' ')[1]), Screen.fullScreen); break;
			default: throw new ArgumentException("unknown command '" + words[0] + "'");
		}
	}

	/// <summary>An object by path: the first name is found among the active objects, the rest below it, active or not.</summary>
	static GameObject FindPath(string path)
	{
		string[] names = path.Split(new[] { '/' }, 2);
		GameObject root = GameObject.Find(names[0]);
		Transform found = root == null ? null : names.Length > 1 ? root.transform.Find(names[1]) : root.transform;
		if (found == null) throw new ArgumentException("no object '" + path + "'");
		return found.gameObject;
	}

	static void Click(string idOrAction)
	{
		PowerUI.Element element = PowerUI.UI.FindElement(idOrAction);
		if (element == null) throw new ArgumentException("no element '" + idOrAction + "'");
		PowerUI.UI.MouseDown(element);
		PowerUI.UI.MouseUp(element);
	}

	/// <summary>The argument is handed over as the receiving method's parameter type (a number, a bool or text).</summary>
	static void Send(string[] words)
	{
		GameObject target = GameObject.Find(words[0]);
		if (target == null) throw new ArgumentException("no object '" + words[0] + "'");
		object value = null;
		if (words.Length > 2)
		{
			MethodInfo method = target.GetComponents<MonoBehaviour>().SelectMany(mb => mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				.FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length == 1);
			Type type = method == null ? typeof(string) : method.GetParameters()[0].ParameterType;
			value = type == typeof(string) ? words[2] : Convert.ChangeType(words[2], type, System.Globalization.CultureInfo.InvariantCulture);
		}
		target.SendMessage(words[1], value);
	}

	/// <summary>The layout numbers are plain values of the document stand-in: the host lays out.</summary>
	static void Layout(string[] words)
	{
		PowerUI.Element element = PowerUI.UI.FindElement(words[0]);
		if (element == null) throw new ArgumentException("no element '" + words[0] + "'");
		if (words.Length == 1) { Console.WriteLine("[layout] " + string.Join(" ", typeof(PowerUI.Css.ComputedStyle).GetFields().Select(f => f.Name + "=" + f.GetValue(element.style.Computed)))); return; }
		typeof(PowerUI.Css.ComputedStyle).GetField(words[1]).SetValue(element.style.Computed, int.Parse(words[2]));
	}

	static void Show()
	{
		Console.WriteLine("[level] " + Application.loadedLevelName + ", screen " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " windowed"));
		foreach (PowerUI.WorldUI ui in PowerUI.WorldUI.all)
			Console.WriteLine("[" + ui.gameObject.name + "] " + ui.document.body.innerHTML);
		foreach (string drawn in GUI.drawn) Console.WriteLine("[gui] " + drawn);
		foreach (UnityEngine.UI.Text t in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.UI.Text))) Console.WriteLine("[text " + t.transform.parent.name + "/" + t.name + "] " + t.text);
		foreach (UnityEngine.UI.VerticalLayoutGroup l in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.UI.VerticalLayoutGroup))) Console.WriteLine("[list " + l.name + "] height " + l.GetComponent<RectTransform>().rect.height + ", spacing " + l.spacing);
		foreach (UnityEngine.UI.ScrollRect s in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.UI.ScrollRect))) Console.WriteLine("[scroll " + s.name + "] vertical " + s.verticalNormalizedPosition);
		foreach (CanvasGroup g in UnityEngine.Object.FindObjectsOfType(typeof(CanvasGroup))) Console.WriteLine("[group " + g.name + "] alpha " + g.alpha + (g.interactable ? ", interactable" : ", not interactable"));
		foreach (string call in Application.recordedCalls) Console.WriteLine("[call] " + call);
		int[] rect = new int[4];
		GetWindowRect(XProcess.current.mainWindowHandle, rect);
		Console.WriteLine("[window] " + (XProcess.current.IsMinimized() ? "minimized" : "not minimized") + ", at " + rect[0] + "," + rect[1] + " " + (rect[2] - rect[0]) + "x" + (rect[3] - rect[1]));
	}

	[DllImport("user32")] static extern bool GetWindowRect(IntPtr hWnd, int[] rect);
}
