/*
 * Serializable points, colour, width and layer of one annotation line.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class SavedLine
{
	public List<Vector3> positions;
	public Color color;
	public float width;
	public int layer;
}
