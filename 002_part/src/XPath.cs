/*
 * Wraps System.IO.Path after rewriting every slash and backslash in the input to the platform's
 * separator, so mixed-style paths split the same way on each platform.
 */
using UnityEngine;
using System.IO;

public class XPath {
	public enum FileType {
		WithExtension,
		WithoutExtension,
	}

	public static string Combine(string path1, string path2) {
		path1 = InternalNormalize(path1);
		path2 = InternalNormalize(path2);
		return Path.Combine(path1, path2);
	}

	public static string GetFileName(string path, FileType type = FileType.WithExtension) {
		path = InternalNormalize(path);
		if(type == FileType.WithExtension) {
			return Path.GetFileName(path);
		} else if(type == FileType.WithoutExtension) {
			return Path.GetFileNameWithoutExtension(path);
		}
		return null;
	}

	public static string GetDirectory(string path) {
		path = InternalNormalize(path);
		return Path.GetDirectoryName(path);
	}

	public static string GetRoot(string path) {
		path = InternalNormalize(path);
		return Path.GetPathRoot(path);
	}

	private static string InternalNormalize(string path) {
		// Slashes become backslashes first, then all backslashes become DirectorySeparatorChar:
		// "a/b\c" turns into "a/b/c" on Unix-like systems and "a\b\c" on Windows. A null path
		// throws here.
		path = path.Replace("/", "\\").Replace('\\', Path.DirectorySeparatorChar);
		return path;
	}
}
