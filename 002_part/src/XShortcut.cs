/*
 * Writes an Internet Shortcut (.url) file on the desktop or in the Start Menu, optionally inside a
 * subfolder, replacing any existing file of the same name.
 */
using UnityEngine;

public class XShortcut {
	public enum Type {
		Destkop,
		StartMenu,
	}

	public static void Create(string path, string name, Type type = Type.Destkop, string subFolder = "") {
		string caminho = type == Type.Destkop ? XEnvironment.desktopPath : XEnvironment.startMenuPath;
		if(!subFolder.IsEmpty()) {
			caminho = caminho + "\\" + subFolder;
		}

		if(!XDirectory.Exists(caminho)) {
			try { XDirectory.Create(caminho); } catch {}
		}

		string url = caminho + "\\" + name + ".url";
		string chromitoText = "[InternetShortcut]\nURL=" + path + "\nIconIndex=0 \nIconFile=" + path;

		// File errors, like the directory error above, are swallowed, so a failed call writes no
		// shortcut and reports nothing.
		try {
			if(XFile.Exists(url)) {
				XFile.Delete(url);
			}
			XFile.WriteAllText(url, chromitoText);	
		} catch {}
	}
}
