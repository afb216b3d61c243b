/*
 * Forwards file operations to System.IO.File unchanged, except OpenText. OpenText wraps the
 * returned StreamReader in XStreamReader, and callers then read lines or the whole text and close
 * the file through that wrapper.
 */
using UnityEngine;
using System.IO;
using System.Text;

public static class XFile {
	public static void WriteAllText(string path, string contents) {
		File.WriteAllText(path, contents);
	}

	public static void WriteAllText(string path, string contents, Encoding encoding) {
		File.WriteAllText(path, contents, encoding);
	}

	public static bool Exists(string path) {
		return File.Exists(path);
	}
	
	/// <summary>
	/// Overwrites an existing destination unless _override is false.
	/// </summary>
	public static void Copy(string sourcePath, string destinationPath, bool _override = true) {
		File.Copy(sourcePath, destinationPath, _override);
	}
		
	public static void Delete(string path) {
		File.Delete(path);
	}
	
	public static void Move(string oldPath, string newPath) {
		File.Move(oldPath, newPath);
	}
	
	public static XStreamReader OpenText(string path) {
		return new XStreamReader(File.OpenText(path));
	}

	public static byte[] ReadAllBytes(string path) {
		return File.ReadAllBytes(path);
	}

	public static void WriteAllBytes(string path, byte[] bytes) {
		File.WriteAllBytes(path, bytes);
	}

	public static string ReadAllText(string path) {
		return File.ReadAllText(path);
	}
}

public class XStreamReader {
	private StreamReader streamReader = null;

	/// <summary>
	/// Leaves the reader null, so ReadLine, ReadToEnd and Close all throw NullReferenceException on
	/// an instance built this way.
	/// </summary>
	public XStreamReader() {
	}

	public XStreamReader(StreamReader streamReader) {
		this.streamReader = streamReader;
	}

	public string ReadLine() {
		return streamReader.ReadLine();
	}

	public string ReadToEnd() {
		return streamReader.ReadToEnd();
	}

	public void Close() {
		streamReader.Close();
	}
}
