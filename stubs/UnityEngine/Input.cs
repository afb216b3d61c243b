// Stand-in for the Unity engine (UnityEngine.dll): the screen and the input that the host sets.
// A key the host presses is down for the next frame and comes up in the frame after it.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height, refreshRate;
		public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		/// <summary>The window's size in pixels; the host may set it.</summary>
		public static int width = 1024, height = 768;
		public static bool fullScreen;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		/// <summary>The resolutions the display offers; the host may set others.</summary>
		public static Resolution[] resolutions = new[] { Res(800, 600), Res(1024, 768), Res(1280, 720), Res(1366, 768), Res(1920, 1080) };
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		static Resolution Res(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> toTap = new HashSet<KeyCode>(), toHold = new HashSet<KeyCode>(), toRelease = new HashSet<KeyCode>(), toLift = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		/// <summary>The pointer's position in screen pixels, from the bottom left; the host sets it.</summary>
		public static Vector3 mousePosition;

		/// <summary>For the host: the key (or mouse button) is down during the next frame and comes up in the one after.</summary>
		public static void PressKey(KeyCode key) { toTap.Add(key); }
		/// <summary>For the host: holds a key (or a mouse button) down, or releases it, from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool isDown) { (isDown ? toHold : toRelease).Add(key); }
		/// <summary>For the host: an axis value ("Mouse ScrollWheel", "Horizontal", ...) read until it is set again.</summary>
		public static void SetAxis(string name, float value) { axes[name] = value; }

		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyCode k in toLift.Concat(toRelease)) if (held.Remove(k)) up.Add(k);
			toLift.Clear();
			toRelease.Clear();
			foreach (KeyCode k in toHold.Concat(toTap)) if (held.Add(k)) down.Add(k);
			toLift.UnionWith(toTap);
			toHold.Clear();
			toTap.Clear();
		}
		internal static void Reset()
		{
			foreach (HashSet<KeyCode> set in new[] { held, down, up, toTap, toHold, toRelease, toLift }) set.Clear();
			axes.Clear();
			mousePosition = Vector3.zero;
		}

		public static bool anyKeyDown { get { return down.Count > 0; } }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
	}
}
