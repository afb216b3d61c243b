using UnityEngine;

/// <summary>
/// Finds the scene objects that the panels share by name ("HtmlRenderArea", "RightHtmlRenderArea",
/// "TopHtmlArea", "Camera", ...). Returns null when no active object has that name.
/// </summary>
public class ReferenceManager {
	public static GameObject GetReference(string name) {
		return GameObject.Find(name);
	}
}
