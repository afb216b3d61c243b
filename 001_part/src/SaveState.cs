/*
 * Holds one saved session in a single data struct for XML serialization: camera pose and distance
 * limits, the selected object, annotations, per-object states, current step, an ID string and
 * scene metadata.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaveState
{
	public struct SaveStateData
	{
		/*
		 * camera properties
		 */
		public Vector3 cameraPosition;
		public Vector3 targetPosition;
		public Quaternion cameraRotation;
		public Quaternion targetRotation;
		public float cameraDistance;
		public float cameraMinDist;
		public float cameraMaxDist;
		
		/*
		 * selections
		 */
		public string selectedObjectID;
		public List<SavedAnnotation> annotations;
		public List<SavedSelectedObject> selectables;
		
		/*
		 * steps
		 */
		public string currentStep;
		
		/*
		 * Unique ID
		 */
		public string uniqueString;
		
		public string sceneName;
		public string date;
		public string className;
		public string observations;
		public float aspectCorrection;
	}
	/// <summary>
	/// This is a struct field, so changing a copy of data taken elsewhere does not change this
	/// object.
	/// </summary>
	public SaveStateData data;
	
}
