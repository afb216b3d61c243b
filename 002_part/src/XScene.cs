/*
 * Keeps a history of loaded scenes and their start times. Load appends a new Information entry for
 * each non-additive load and attaches additive loads to the latest entry. HistoryAsync is started
 * through XCoroutine.Call on first use of a history property or of InitializeHistory. It appends
 * an entry whenever Application.loadedLevelName differs from the last recorded scene. The scene
 * list is read once and cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XScene {
	/// <summary>
	/// One history entry: a scene name, how it was loaded, the realtimeSinceStartup value at
	/// creation, and the additive scenes loaded while it was current.
	/// </summary>
	public class Information {
		public string scene = null;
		public float startTime = 0.0f;
		public Mode mode = Mode.Default;
		public List<Additive> additives = new List<Additive>();

		public Information(string scene = null, Mode mode = Mode.Default) {
			this.scene = scene;
			this.mode = mode;
			this.startTime = Time.realtimeSinceStartup;
		}
		
		public float totalTime {
			get {
				return Time.realtimeSinceStartup - startTime;
			}
		}

		public class Additive {
			public string scene = null;
			public float startTime = 0.0f;
			public Mode mode = Mode.Default;

			public Additive(string scene = null, Mode mode = Mode.Default) {
				this.scene = scene;
				this.mode = mode;
				this.startTime = Time.realtimeSinceStartup;
			}

			public float totalTime {
				get {
					return Time.realtimeSinceStartup - startTime;
				}
			}
		}
	}

	private static List<string> _scenes = null;

	public enum Mode {
		Default,
		Async,
	}

	/// <summary>
	/// Set only when HistoryAsync begins running, so the guard stops repeated starts only once
	/// XCoroutine.Call has actually advanced the coroutine.
	/// </summary>
	private static bool initializated = false;
	public static List<Information> history = new List<Information>();

	public static string current {
		get {
			if(!initializated) {
				XCoroutine.Call(HistoryAsync());
			}
			// This is the same sync that HistoryAsync performs, repeated so the answer is current
			// before the coroutine runs. With history ["Menu"] and "Game" loaded, an entry for
			// "Game" is appended and returned.
			if(history.Count <= 0) {
				history.Add(new Information(Application.loadedLevelName, Mode.Default));
			} else if(history[history.Count - 1].scene != Application.loadedLevelName) {
				history.Add(new Information(Application.loadedLevelName, Mode.Default));
			}
			return history[history.Count - 1].scene;
		}
	}

	public static string last {
		get {
			if(!initializated) {
				XCoroutine.Call(HistoryAsync());
			}
			if(history.Count <= 0) {
				history.Add(new Information(Application.loadedLevelName, Mode.Default));
			}
			// Needs two entries: with ["Menu", "Game"] it returns "Menu", and with one entry it
			// returns null. Beyond filling an empty history, it does not sync with the loaded
			// level.
			if(history.Count >= 2) {
				return history[history.Count - 2].scene;
			}
			return null;
		}
	}
	
	public static float startTime {
		get {
			if(!initializated) {
				XCoroutine.Call(HistoryAsync());
			}
			if(history.Count <= 0) {
				history.Add(new Information(Application.loadedLevelName, Mode.Default));
			} else if(history[history.Count - 1].scene != Application.loadedLevelName) {
				history.Add(new Information(Application.loadedLevelName, Mode.Default));
			}
			return history[history.Count - 1].startTime;
		}
	}
	
	public static float totalTime {
		get {
			if(!initializated) {
				XCoroutine.Call(HistoryAsync());
			}
			if(history.Count <= 0) {
				history.Add(new Information(Application.loadedLevelName, Mode.Default));
			} else if(history[history.Count - 1].scene != Application.loadedLevelName) {
				history.Add(new Information(Application.loadedLevelName, Mode.Default));
			}
			return history[history.Count - 1].totalTime;
		}
	}

	public static void Load(string scene, Mode mode = Mode.Default, bool isAdditive = false) {
		switch(mode) {
			case Mode.Default:
				try {
					if(!isAdditive) {
						Application.LoadLevel(scene);
						// The entry is added right after the load request, so its start time is
						// the moment of the request.
						history.Add(new Information(scene, Mode.Default));
					} else {
						// With an empty history, the additive scene still loads but is not
						// recorded.
						if(history.Count > 0) {
							history[history.Count - 1].additives.Add(new Information.Additive(scene, Mode.Default));
						}
						Application.LoadLevelAdditive(scene);
					}
				} catch {
					Debug.LogError("Failed to load scene: '" + scene + "'.. Is it on BuildSettings?");
				}
			break;
			case Mode.Async:
				if(!isAdditive) {
					Application.LoadLevelAsync(scene);
					history.Add(new Information(scene, Mode.Async));
				} else {
					if(history.Count > 0) {
						history[history.Count - 1].additives.Add(new Information.Additive(scene, Mode.Async));
					}
					Application.LoadLevelAdditiveAsync(scene);
				}
			break;
		}
	}

	public static void InitializeHistory() {
		if(!initializated) {
			XCoroutine.Call(HistoryAsync());
		}
	}
	
	private static IEnumerator HistoryAsync() {
		initializated = true;
		while(true) {
			if(history.Count <= 0) {
				history.Add(new Information(Application.loadedLevelName, Mode.Default));
			} else if(history[history.Count - 1].scene != Application.loadedLevelName) {
				history.Add(new Information(Application.loadedLevelName, Mode.Default));
			}
			// Yields after each check, so the loop runs once per resumption and never ends on its
			// own.
			yield return 0;
		}
	}

	public static List<string> scenes {
		get {
			// Built once; later reads return the same list object, so changes made by callers
			// persist.
			if(_scenes == null) {
				_scenes = new List<string>();
				foreach(string scene in XInternalDynamicFile.scenes) {
					_scenes.Add(scene.ToUTF8());
				}
			}
			return _scenes;
		}
	}
}
