using UnityEngine;

/// <summary>
/// The strip across the top of the screen that the HTML panels keep clear of.
/// </summary>
public class TopHtmlPlacer : MonoBehaviour{
	
	public float heightPercentage = 0.1f; // Of the screen height
	
	// In screen pixels from the bottom left, so the strip starts at Screen.height - h.
	public Rect GetScreenRenderRect(){
		float h = Screen.height * heightPercentage;
		return new Rect(0, Screen.height - h, Screen.width, h);
	}
}
