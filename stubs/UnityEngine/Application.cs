// Stand-in for the Unity engine (UnityEngine.dll): the application, time, screen, log and
// preferences. What a player would hand to its browser or shell (URLs, page scripts, quitting) is
// recorded in Application.recordedCalls for the host to read, calls to Java plugins in
// AndroidJavaClass.calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string levelName = string.Empty;
		static int levelIndex = -1;
		static string dataFolder;

		/// <summary>Every URL opened, page script evaluated or called and every quit, in order, e.g. "OpenURL http://..".</summary>
		public static readonly List<string> recordedCalls = new List<string>();
		/// <summary>The player's platform; the host may set another.</summary>
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor; } }
		/// <summary>The stand-in cannot vouch for a build, so it never calls one genuine.</summary>
		public static bool genuine { get { return false; } }
		public static string absoluteURL { get { return string.Empty; } }
		/// <summary>Where the application keeps its files; the host may point it elsewhere.</summary>
		public static string persistentDataPath
		{
			get { return dataFolder ?? Path.Combine(AppContext.BaseDirectory, "PersistentData"); }
			set { dataFolder = value; PlayerPrefs.Reload(); }
		}
		public static NetworkReachability internetReachability { get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; } }

		public static string loadedLevelName { get { return levelName; } }
		public static int loadedLevel { get { return levelIndex; } }
		internal static void SetLoadedLevel(string name, int index) { levelName = name; levelIndex = index; }
		internal static void Reset() { levelName = string.Empty; levelIndex = -1; recordedCalls.Clear(); AndroidJavaClass.calls.Clear(); platform = RuntimePlatform.WindowsPlayer; }

		/// <summary>Destroys the current level's objects and builds the named one at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name, false, null); }
		public static void LoadLevel(int index) { LoadLevel(Engine.SceneName(index) ?? index.ToString()); }
		public static void LoadLevelAdditive(string name) { Engine.RequestLevel(name, true, null); }
		/// <summary>Loads over a few frames; the operation's progress grows until the level is built.</summary>
		public static AsyncOperation LoadLevelAsync(string name) { return RequestAsync(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return RequestAsync(name, true); }
		static AsyncOperation RequestAsync(string name, bool additive)
		{
			AsyncOperation operation = new AsyncOperation();
			Engine.RequestLevel(name, additive, operation);
			return operation;
		}
		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.SceneName(index) ?? index.ToString()); }

		public static void Quit()
		{
			recordedCalls.Add("Quit");
			PlayerPrefs.Save();
			Engine.hasQuit = true;
		}
		public static void OpenURL(string url) { recordedCalls.Add("OpenURL " + url); }
		public static void ExternalEval(string script) { recordedCalls.Add("ExternalEval " + script); }
		public static void ExternalCall(string functionName, params object[] args) { recordedCalls.Add("ExternalCall " + functionName + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")"); }
	}

	/// <summary>A Java class of an Android plugin. The plugins are not here: a static call is only recorded.</summary>
	public class AndroidJavaClass
	{
		readonly string className;
		/// <summary>For the host: every static call, in order, e.g. "com.x.Plugin.save(byte[3], \"a.png\")".</summary>
		public static readonly List<string> calls = new List<string>();
		public AndroidJavaClass(string className) { this.className = className; }
		public void CallStatic(string methodName, params object[] args)
		{
			calls.Add(className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is byte[] b ? "byte[" + b.Length + "]" : a is string ? "\"" + a + "\"" : Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}
	}

	public static class SystemInfo
	{
		/// <summary>A stable identifier of this machine, derived from its name.</summary>
		public static string deviceUniqueIdentifier
		{
			get { return BitConverter.ToString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).Replace("-", "").ToLowerInvariant(); }
		}
	}

	public static class Time
	{
		static int frame;
		/// <summary>Each frame lasts this long, whatever the wall clock says, so runs repeat exactly.</summary>
		public const float frameStep = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get { return frame; } }
		public static float deltaTime { get { return frameStep * timeScale; } }
		public static float time { get { return frame * frameStep; } }
		public static float realtimeSinceStartup { get { return frame * frameStep; } }
		internal static void Advance() { frame++; }
		internal static void Reset() { frame = 0; timeScale = 1f; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception e) { Write(LogType.Exception, e); }
		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : Convert.ToString(message, CultureInfo.InvariantCulture);
			Console.Out.WriteLine(type == LogType.Log ? text : type + ": " + text);
		}
	}

	/// <summary>Preferences, kept in "PlayerPrefs.txt" under persistentDataPath; Save (or quitting) writes them.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}
		internal static void Reload() { values = null; }
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
		}
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void SetString(string key, string value) { Values[key] = "s" + value; }
		public static void SetInt(string key, int value) { Values[key] = "i" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture); }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) && v[0] == 's' ? v.Substring(1) : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v; return Values.TryGetValue(key, out v) && v[0] == 'i' ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { string v; return Values.TryGetValue(key, out v) && v[0] == 'f' ? float.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue; }
	}
}
