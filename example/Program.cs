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
//                                 window (user32 stand-in), the URLs, page scripts and quits recorded and Java plugin calls
//   layout <id> <Number>=<value>  set a layout number of an element (ContentHeight, PixelWidth, ...)
//   layout <id>                   print the layout numbers of an element (ScrollTop, ...)
//   mouse <x> <y>                 put the pointer at a screen point (pixels from the bottom left)
//   wheel <amount>                turn the mouse wheel during the next frame
//   screen <width> <height>       resize the window (a width under the height is portrait)
//   active <path> true|false      set a scene object active or not, as ticking it in the editor or a lesson script would ("Parent/Child"; the first name active)
//   size <path> <w> <h>           set the size of an object's RectTransform, as the host's layout would
//   scroll <object> <position>    drag a ScrollRect to a vertical position (0 bottom, 1 top)
//   received                      print every request the stand-in servers received
// In any command, {server} stands for the stand-in servers' root URL (e.g. {server}keyinfo?).
// The Installer is started with its package zip, install folder and result file:
//   Installer [<package.zip> [<installFolder> [<outputFile>]]]
//   press / release               hold mouse button 0 down / let it go, from the next frame (with mouse: press and drag a collider)
//   guiclick <x> <y> [clicks]     IMGUI: a mouse down at a GUI point (pixels from the top left); 2 clicks is a double click
//   platform <RuntimePlatform>    the platform the player reports (Android, WindowsEditor, ...)
//   carry <Class> [field=value]   a new object with that script, kept when a level loads, as the main menu makes its helpers
//   call <Class>.<Method> [args]  call a public static method of the project's own classes ("$" is the last result, "~" persistentDataPath, "x,y,z" a
//                                 vector, text as bytes) and print what it returns (an object as XML)
//   inspect <object>              print an object's place, children and its components' public values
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
		Directory.CreateDirectory(Application.persistentDataPath); // the player makes it, as Unity's does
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
		PlayerPrefs.Save(); // the end of input is the window closing: the player writes the preferences, as Unity does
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
			case "press": Input.SetKey(KeyCode.Mouse0, true); break;
			case "release": Input.SetKey(KeyCode.Mouse0, false); break;
			case "guiclick": GuiClick(rest.Split(' ')); break;
			case "platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), rest); break;
			case "carry": Carry(rest.Split(' ')); break;
			case "call": Call(rest.Split(' ')); break;
			case "inspect": Inspect(FindPath(rest)); break;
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
		foreach (UnityEngine.UI.Text t in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.UI.Text))) Console.WriteLine("[text " + (t.transform.parent == null ? "" : t.transform.parent.name + "/") + t.name + "] " + t.text);
		foreach (UnityEngine.UI.VerticalLayoutGroup l in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.UI.VerticalLayoutGroup))) Console.WriteLine("[list " + l.name + "] height " + l.GetComponent<RectTransform>().rect.height + ", spacing " + l.spacing);
		foreach (UnityEngine.UI.ScrollRect s in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.UI.ScrollRect))) Console.WriteLine("[scroll " + s.name + "] vertical " + s.verticalNormalizedPosition);
		foreach (CanvasGroup g in UnityEngine.Object.FindObjectsOfType(typeof(CanvasGroup))) Console.WriteLine("[group " + g.name + "] alpha " + g.alpha + (g.interactable ? ", interactable" : ", not interactable"));
		foreach (string call in Application.recordedCalls) Console.WriteLine("[call] " + call);
		int[] rect = new int[4];
		GetWindowRect(XProcess.current.mainWindowHandle, rect);
		Console.WriteLine("[window] " + (XProcess.current.IsMinimized() ? "minimized" : "not minimized") + ", at " + rect[0] + "," + rect[1] + " " + (rect[2] - rect[0]) + "x" + (rect[3] - rect[1]));
		foreach (string call in AndroidJavaClass.calls) Console.WriteLine("[java] " + call);
	}

	static void GuiClick(string[] words) { GUI.QueueClick(new Vector2(float.Parse(words[0]), float.Parse(words[1])), words.Length > 2 ? int.Parse(words[2]) : 1); }

	static void Carry(string[] words)
	{
		Component script = new GameObject(words[0]).AddComponent(words[0]);
		foreach (string pair in words.Skip(1))
		{
			FieldInfo field = script.GetType().GetField(pair.Substring(0, pair.IndexOf('=')));
			field.SetValue(script, Value(pair.Substring(pair.IndexOf('=') + 1), field.FieldType));
		}
		UnityEngine.Object.DontDestroyOnLoad(script);
	}

	static object last;
	static object Value(string text, Type type)
	{
		if (text == "$") return last;
		if (text.StartsWith("~")) text = Application.persistentDataPath + text.Substring(1);
		if (type == typeof(byte[])) return System.Text.Encoding.UTF8.GetBytes(text);
		float[] v = type == typeof(Vector3) ? text.Split(',').Select(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture)).Concat(new float[3]).ToArray() : null;
		if (v != null) return new Vector3(v[0], v[1], v[2]);
		return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	static void Call(string[] words)
	{
		int dot = words[0].LastIndexOf('.');
		string name = words[0].Substring(0, dot);
		Type type = typeof(GlobalSettings).Assembly.GetType(name); // the app and its library only: no stand-in is called
		MethodInfo method = type == null ? null : type.GetMethods().FirstOrDefault(m => m.IsStatic && m.Name == words[0].Substring(dot + 1) && m.GetParameters().Length == words.Length - 1);
		if (method == null) throw new ArgumentException("no static method '" + words[0] + "' taking " + (words.Length - 1) + " arguments");
		try { last = method.Invoke(null, method.GetParameters().Select((p, i) => Value(words[i + 1], p.ParameterType)).ToArray()); }
		catch (TargetInvocationException e) { throw e.InnerException; }
		if (method.ReturnType == typeof(void)) return;
		if (last == null || last is string || last.GetType().IsPrimitive || last is UnityEngine.Object) Console.WriteLine("= " + (last ?? "null") + (last is UnityEngine.Object ? Values(last) : ""));
		else { new System.Xml.Serialization.XmlSerializer(last.GetType()).Serialize(Console.Out, last); Console.WriteLine(); }
	}

	static void Inspect(GameObject go)
	{
		Transform t = go.transform;
		Console.WriteLine("[" + go.name + "] " + (go.activeSelf ? "active" : "inactive") + ", position " + t.position + ", forward " + t.forward + ", scale " + t.localScale
			+ ", children: " + string.Join(", ", t.Cast<Transform>().Select(c => c.name)));
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Transform) continue;
			LineRenderer line = c as LineRenderer;
			Console.WriteLine("  " + c.GetType().Name + (c is Behaviour b ? " enabled=" + b.enabled : "") + Values(c)
				+ (line == null ? "" : " points " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => line.GetPosition(i)))));
		}
	}

	/// <summary>Public fields and properties, those of every object and component left out; an asset with its own values, an array as its length.</summary>
	static string Values(object o)
	{
		Type[] common = { typeof(UnityEngine.Object), typeof(Component), typeof(Behaviour) };
		return string.Concat(o.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !common.Contains(f.DeclaringType)).Select(f => Describe(f.Name, f.GetValue(o)))
			.Concat(o.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => !common.Contains(p.DeclaringType) && p.GetIndexParameters().Length == 0).Select(p => Describe(p.Name, p.GetValue(o)))));
	}
	static string Describe(string name, object v)
	{
		return " " + name + "=" + (v is Array a ? v.GetType().GetElementType().Name + "[" + a.Length + "]" : v is Mesh || v is Material ? "{" + Values(v) + " }" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
	}

	[DllImport("user32")] static extern bool GetWindowRect(IntPtr hWnd, int[] rect);
}
