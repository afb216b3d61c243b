using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Where the lesson's actions end: the actions neither HTML panel handles, the values of the right
/// panel's sliders and the notice that the lesson's own right-panel page is being shown.
/// </summary>
public class UniqueLessonManager : MonoBehaviour{
	
	public static UniqueLessonManager Instance { get { return (UniqueLessonManager)XBehaviour.GetSingleInstance<UniqueLessonManager>(); } }
	
	// The lesson's own right-panel page.
	public TextAsset specificHtml;
	
	Dictionary<string, float> sliderValues = new Dictionary<string, float>();
	
	public void ExecuteUniqueAction(string action){
		SideHtmlContentManager side = HtmlManager.Instance.GetComponent<SideHtmlContentManager>();
		RightSideHtmlsManager right = HtmlManager.Instance.GetComponent<RightSideHtmlsManager>();
		switch(action){
			case "IncreaseFontSize": side.IncreaseFontSize(); break;
			case "DecreaseFontSize": side.DecreaseFontSize(); break;
			case "ShowIndex": side.SetStepContent("index"); break;
			case "ShowSpecificContent": right.ShowSpecificContent(specificHtml); break;
			case "SetSpecificHtml": right.SetSpecificHtml(specificHtml); break;
			case "SetContentAsSpecific": right.SetContentAsSpecific(); break;
			case "SetContentAsMenu": right.SetContentAsMenu(); break;
			case "HideSpecificContent": right.ShowSpecificContent(null); break;
			default:
				// The side panel has already toggled Expand/Contract sections itself.
				if(!action.StartsWith("Expand:") && !action.StartsWith("Contract:")) Debug.Log("Unhandled action: " + action);
				break;
		}
	}
	
	// Keeps the last value (0 to 1) of each slider.
	public void ControlSliderValueChanged(string sliderID, float value){
		sliderValues[sliderID ?? string.Empty] = value;
		Debug.Log("Slider " + sliderID + " = " + value);
	}
	
	// Sent by RightSideHtmlsManager when it switches to the lesson's page.
	public void CustomHTMLIsAboutToBeShown(){
		Debug.Log("Lesson custom HTML is about to be shown");
	}
}
