/*
 * Serializable text, colour and transform of one annotation label.
 */
using UnityEngine;

[System.Serializable()]
public class SavedLabel
{
	public string text;
	public Color color;
	public Vector3 position;
	public Vector3 localScale;
	public Quaternion rotation;
}
