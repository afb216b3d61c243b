using UnityEngine;

/// <summary>
/// A screen-high HTML panel area that slides in from its side of the screen and out again. The
/// rect is in screen pixels, from the bottom left, and follows the showing percentage.
/// </summary>
public class UIPlaceHTMLRendererArea : MonoBehaviour{
	
	public bool rightSide = false;
	public float widthPercentage = 0.3f; // Of the screen width
	public float slideTime = 0.5f; // Seconds for a whole slide
	
	float showing = 0.0f;
	float target = 0.0f;
	float currentSlideTime = 0.5f;
	
	void Update(){
		showing = currentSlideTime > 0.0f ? Mathf.MoveTowards(showing, target, Time.deltaTime/currentSlideTime) : target;
	}
	
	public Rect GetScreenRenderRect(){
		float w = Screen.width * widthPercentage;
		return new Rect(rightSide ? Screen.width - showing*w : -(1.0f - showing)*w, 0, w, Screen.height);
	}
	
	public void ShowHtml(){
		ShowHtml(slideTime);
	}
	
	public void ShowHtml(float seconds){
		target = 1.0f;
		currentSlideTime = seconds;
	}
	
	public void HideHtml(){
		target = 0.0f;
		currentSlideTime = slideTime;
	}
	
	// 0 is hidden, 1 fully shown.
	public float GetHtmlShowingPercentage(){
		return showing;
	}
}
