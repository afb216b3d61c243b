/*
 * Serializable display state of one object, keyed by objID: its highlight, detail, transparency
 * and active flags.
 */
using UnityEngine;

[System.Serializable()]
public class SavedSelectedObject
{
	public string objID;
	public string highlightColor;
	public bool highlighted;
	public bool showingDetail;
	public bool isTransparent;
	public bool active;
}
