using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PowerUI;

/// <summary>
/// Holds the lesson headers (divs of class lessonHeader > lessonPartStepCombinedTop >
/// lessonStepHeader, in document order) in a WorldUI of its own, keeps the selected step, part and
/// lesson, and starts the side panel once every Start has run.
/// </summary>
public class HtmlManager : MonoBehaviour{
	
	public static HtmlManager Instance { get { return (HtmlManager)XBehaviour.GetSingleInstance<HtmlManager>(); } }
	
	// One header HTML per language, indexed by GlobalSettings.languageIndex.
	public TextAsset[] lessonHeaders;
	
	WorldUI headersUI;
	string selectedStep = string.Empty;
	string selectedPart = string.Empty;
	string selectedLesson = string.Empty;
	string initialStep = string.Empty;
	bool initialized = false;
	
	void Awake(){
		headersUI = new WorldUI("LessonHeaders");
		headersUI.transform.parent = transform;
		if(lessonHeaders == null || lessonHeaders.Length <= GlobalSettings.languageIndex){
			Debug.LogError("No lesson header HTML for language " + GlobalSettings.languageIndex);
		} else {
			headersUI.document.body.innerHTML = lessonHeaders[GlobalSettings.languageIndex].text;
		}
	}
	
	void Start(){
		StartCoroutine(InitSidePanel());
	}
	
	/// <summary>
	/// Waits one frame, so every Start has run, then builds the side panel and opens the
	/// remembered initial step, if any.
	/// </summary>
	IEnumerator InitSidePanel(){
		yield return null;
		GetComponent<SideHtmlContentManager>().Init(UniqueLessonManager.Instance);
		initialized = true;
		if(initialStep != string.Empty){
			SelectStepByID(initialStep);
		}
	}
	
	public WorldUI GetWorldUI(){
		return headersUI;
	}
	
	public List<string> GetAllStepIds(){
		List<string> ids = new List<string>();
		foreach(Element div in headersUI.document.body.getElementsByTagName("div")){
			if(div["class"] == "lessonStepHeader"){
				ids.Add(div.id);
			}
		}
		return ids;
	}
	
	/// <summary>
	/// Selects the step, with the part and lesson heading it, and shows it in the side panel (before
	/// the panel is initialised it is shown right after). An unknown id changes nothing.
	/// </summary>
	public void SelectStepByID(string id){
		string lesson = string.Empty;
		string part = string.Empty;
		foreach(Element div in headersUI.document.body.getElementsByTagName("div")){
			if(div["class"] == "lessonHeader"){
				lesson = div.id;
				part = string.Empty;
			} else if(div["class"] == "lessonPartStepCombinedTop"){
				part = div.id;
			} else if(div["class"] == "lessonStepHeader" && div.id == id){
				selectedStep = id;
				selectedPart = part;
				selectedLesson = lesson;
				if(initialized){
					GetComponent<SideHtmlContentManager>().SetStepContent(id);
				} else {
					initialStep = id;
				}
				return;
			}
		}
		Debug.LogError("Step " + id + " is not in the lesson headers.");
	}
	
	public string GetSelectedStepID(){
		return selectedStep;
	}
	
	public string GetSelectedPartID(){
		return selectedPart;
	}
	
	public string GetSelectedLessonID(){
		return selectedLesson;
	}
	
	public void ScrollToPart(string partID){
		SelectFirstStepUnder("lessonPartStepCombinedTop", partID);
	}
	
	public void ScrollToLesson(string lessonID){
		SelectFirstStepUnder("lessonHeader", lessonID);
	}
	
	// The first step after the header of that class and id, before the next header of its level.
	void SelectFirstStepUnder(string headerClass, string id){
		bool inside = false;
		foreach(Element div in headersUI.document.body.getElementsByTagName("div")){
			string c = div["class"];
			if(c == "lessonStepHeader"){
				if(inside){
					SelectStepByID(div.id);
					return;
				}
			} else if(c == headerClass || c == "lessonHeader"){
				inside = c == headerClass && div.id == id;
			}
		}
		Debug.LogError("No step under " + id + " in the lesson headers.");
	}
	
	public void SetInitialStepID(string stepID){
		if(initialized){
			SelectStepByID(stepID);
		} else {
			initialStep = stepID;
		}
	}
}
