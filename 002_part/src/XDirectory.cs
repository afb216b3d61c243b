/*
 * Thin static wrappers over System.IO.Directory; only GetParent adds behaviour of its own.
 */
using UnityEngine;
using System.IO;

public static class XDirectory {
	public static string current {
		get {
			return Directory.GetCurrentDirectory();
		}
	}
	
	public static bool Exists(string path) {
		return Directory.Exists(path);
	}
	
	public static void Move(string oldPath, string newPath) {
		Directory.Move(oldPath, newPath);
	}
	
	public static void Delete(string path, bool recursive = false) {
		Directory.Delete(path, recursive);
	}
	
	public static DirectoryInfo Create(string path) {
		return Directory.CreateDirectory(path);
	}
	
	public static DirectoryInfo GetParent(string path) {
		// One trailing separator, slash or backslash, is cut first, so "a/b/" yields "a" rather
		// than "a/b". The test runs on a slash-normalised copy, but the cut applies to the
		// original string.
		return Directory.GetParent(path.Replace("\\", "/").EndsWith("/") ? path.Substring(0, path.Length - 1) : path);
	}
	
	public static string[] GetFiles(string path) {
		return Directory.GetFiles(path);
	}
}
