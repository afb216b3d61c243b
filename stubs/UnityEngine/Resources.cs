// Stand-in for the Unity engine (UnityEngine.dll): assets loaded from the "Resources" folder beside
// the program, by path without extension, as Unity's Resources.Load does. A ".prefab" file is a
// plain text game object: its name on the first line, then the class name of each component, a line
// each.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		/// <summary>The folder assets are read from; the host may point it elsewhere.</summary>
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>A ".prefab" file loads as a GameObject outside the scene (Object.Instantiate makes live copies), any other file as a TextAsset; null when no file has that path.</summary>
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? string.Empty);
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault();
			if (file == null) return null;
			if (file.EndsWith(".prefab")) return type.IsAssignableFrom(typeof(GameObject)) ? Prefab(File.ReadAllLines(file)) : null;
			Object asset = new TextAsset(Path.GetFileName(path), File.ReadAllBytes(file));
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		static GameObject Prefab(string[] lines)
		{
			return Engine.BuildTemplate(() =>
			{
				GameObject go = new GameObject(lines[0].Trim());
				foreach (string line in lines.Skip(1)) if (line.Trim().Length > 0) go.AddComponent(line.Trim());
				return go;
			});
		}
	}

	public enum FilterMode { Point, Bilinear, Trilinear }

	public struct LayerMask
	{
		static readonly string[] names = new string[32];
		static LayerMask() { names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI"; }
		/// <summary>For the host: names a user layer (8 to 31), as the project's settings would.</summary>
		public static void SetLayerName(int layer, string name) { names[layer] = name; }
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}
}
