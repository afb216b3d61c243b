/*
 * Serializable record of one annotation: its centre pose, drawn lines and labels, vertex data and
 * the ID it is anchored to.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;

[System.SerializableAttribute()]
public class SavedAnnotation
{
	public Vector3 centerPosition;
	public Quaternion centerRotation;
	
	public List<SavedLine> lines;
	public List<SavedLabel> labels;

	public float distanceFactor;
	
	public Vector3[] vertex;
	public Vector3 referenceVertex1;
	public Vector3 referenceVertex2;
	public string anchorID;
}
