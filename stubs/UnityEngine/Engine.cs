// Stand-in for the Unity engine (UnityEngine.dll): the player loop that the host program drives.
// A frame runs input, Start, Update, coroutines, LateUpdate, OnGUI, then removes what was destroyed
// and loads a requested level. Levels are built by scene builders that the host registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static List<MonoBehaviour> pendingAwake;
		static string pendingLevel;
		static bool pendingAdditive;
		static AsyncOperation pendingOperation;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Set by Application.Quit; the host stops its loop when it sees it.</summary>
		public static bool hasQuit;

		/// <summary>Registers a level: its name, in build order, and the code that builds its objects.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			scenes.RemoveAll(s => s.Key == name);
			scenes.Add(new KeyValuePair<string, Action>(name, builder));
		}
		internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }
		internal static string SceneName(int index) { return index >= 0 && index < scenes.Count ? scenes[index].Key : null; }

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Frame()
		{
			LoadPendingLevel();
			Time.Advance();
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (mb.started || !Live(mb)) continue;
				mb.started = true;
				Message(mb, "Start");
			}
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Live(mb)) Message(mb, "Update");
			foreach (MonoBehaviour mb in Behaviours())
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!mb.destroyed && c.Ready()) c.Step();
			foreach (MonoBehaviour mb in Behaviours()) if (mb.started && Live(mb)) Message(mb, "LateUpdate");
			GUI.RunOnGUI(Behaviours().Where(mb => mb.started && Live(mb) && FindMethod(mb.GetType(), "OnGUI") != null).ToList());
			EndFrame();
		}

		/// <summary>Runs the given number of frames, stopping early once the application quits.</summary>
		public static void Frames(int count) { for (int i = 0; i < count && !hasQuit; i++) Frame(); }

		/// <summary>Destroys every object and forgets the time, input and preferences read so far: a fresh start for a test.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			pendingOperation = null;
			hasQuit = false;
			Application.Reset();
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			PlayerPrefs.Reload();
		}

		static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }
		static List<MonoBehaviour> Behaviours() { return objects.Where(go => !go.destroyed).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList(); }
		internal static List<GameObject> Objects() { return objects.Where(go => !go.destroyed).ToList(); }

		internal static void Add(GameObject go) { objects.Add(go); }

		/// <summary>A new script wakes at once, or once the level being built is complete, or once its object is active.</summary>
		internal static void Added(MonoBehaviour mb)
		{
			if (pendingAwake != null) pendingAwake.Add(mb);
			else if (mb.gameObject.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			Message(mb, "Awake");
			if (mb.enabled && !mb.destroyed) Message(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (active)
				{
					if (!mb.gameObject.activeInHierarchy) continue;
					if (!mb.awoken) { if (pendingAwake == null) Wake(mb); }
					else if (mb.enabled) Message(mb, "OnEnable");
				}
				else if (mb.awoken)
				{
					mb.StopAllCoroutines();
					if (mb.enabled) Message(mb, "OnDisable");
				}
			}
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null)) destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) DestroyNow(c);
				go.destroyed = true;
				go.transform.SetParent(null);
				objects.Remove(go);
			}
			else if (obj is Component c)
			{
				if (c is MonoBehaviour mb)
				{
					mb.StopAllCoroutines();
					if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Message(mb, "OnDisable");
					if (mb.awoken) Message(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void EndFrame()
		{
			Object[] destroyed = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach (Object obj in destroyed) DestroyNow(obj);
			LoadPendingLevel();
		}

		internal static void RequestLevel(string name, bool additive, AsyncOperation operation)
		{
			if (SceneIndex(name) < 0)
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			pendingLevel = name;
			pendingAdditive = additive;
			pendingOperation = operation;
		}

		static void LoadPendingLevel()
		{
			if (pendingLevel == null) return;
			if (pendingOperation != null && Time.frameCount - pendingOperation.startFrame < 4) return;
			string name = pendingLevel;
			AsyncOperation operation = pendingOperation;
			pendingLevel = null;
			pendingOperation = null;
			if (!pendingAdditive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
				Application.SetLoadedLevel(name, SceneIndex(name));
			}
			BuildScene(scenes[SceneIndex(name)].Value);
			if (operation != null) operation.done = true;
		}

		/// <summary>Runs a scene builder; the scripts it adds wake together once all of it is built, as when Unity loads a level.</summary>
		static void BuildScene(Action builder)
		{
			List<MonoBehaviour> outer = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			List<MonoBehaviour> built;
			try { builder(); }
			finally { built = pendingAwake; pendingAwake = outer; }
			foreach (MonoBehaviour mb in built)
				if (outer != null) outer.Add(mb);
				else if (mb.gameObject != null && mb.gameObject.activeInHierarchy) Wake(mb);
		}

		/// <summary>Builds an object outside the scene (a prefab): nothing finds it and its scripts do not wake; Object.Instantiate makes live copies.</summary>
		internal static GameObject BuildTemplate(Func<GameObject> builder)
		{
			List<MonoBehaviour> outer = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			try
			{
				GameObject template = builder();
				objects.Remove(template);
				return template;
			}
			finally { pendingAwake = outer; }
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		/// <summary>Finds a method of the script by name, public or private, in its class or a base class.</summary>
		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			methods[key] = found;
			return found;
		}

		internal static void Message(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m != null) Invoke(mb, m, null);
		}

		/// <summary>Calls a script's method as the engine does: exceptions are logged, an IEnumerator result runs as a coroutine.</summary>
		internal static void Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			try
			{
				object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
				object result = m.Invoke(mb, args);
				if (result is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		/// <summary>Copies a game object tree; references between its own objects point at the copies.</summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<MonoBehaviour> built = new List<MonoBehaviour>();
			List<MonoBehaviour> outer = pendingAwake;
			pendingAwake = built;
			GameObject copy;
			try { copy = CopyTree(source, map); }
			finally { pendingAwake = outer; }
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform) continue;
				if (pair.Key is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsPublic || t.Assembly == typeof(Engine).Assembly) f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
			}
			foreach (MonoBehaviour mb in built) { mb.awoken = false; mb.started = false; mb.coroutines.Clear(); Added(mb); }
			return original is GameObject ? copy : map[original];
		}

		/// <summary>Arrays and lists are copied as Unity copies serialized fields; references into the tree point at the copies.</summary>
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object target;
			if (value is Object o) return map.TryGetValue(o, out target) ? target : value;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			return value;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { layer = source.layer, tag = source.tag };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = copy.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}
	}
}
