/*
 * Reports whether a screen position lies over GUI by casting a ray from the camera registered as
 * "Camera". It returns true if any hit is on the "2D GUI" layer or is named "TrashLabel", and
 * false when no such camera is registered.
 */
using UnityEngine;

public class CheckIfOverGUI {
	
	public static bool IsOverGUI(Vector3 position){

		//get active camera
		Camera Camera1 = null;
		if (ReferenceManager.GetReference("Camera") != null)
			Camera1 = ReferenceManager.GetReference("Camera").GetComponent<Camera>();
		
		if (Camera1 != null){
			//check if mouse is over any gui
			Ray ray = Camera1.ScreenPointToRay(position);
			RaycastHit[] hits = Physics.RaycastAll(ray);
			if(hits.Length > 0){
				foreach(RaycastHit hit in hits){
					if(hit.collider.gameObject.layer == LayerMask.NameToLayer("2D GUI") || hit.collider.gameObject.name == "TrashLabel"){
						return true;
					}
				}
			}
		}
		return false;
		
		
	}
}
