using UnityEngine;
using PowerUI;

/// <summary>
/// The side panel's note editor: shows the editor page over the whole screen in a WorldUI of its
/// own, with an IMGUI text area holding the current step's notes. Saving writes them to that step.
/// </summary>
public class StepNotesEditorHandler : MonoBehaviour{
	
	TextAsset[] htmls;
	GUISkin skin;
	WorldUI editorUI;
	string notes = string.Empty;
	string actionOnClickDown = string.Empty;
	
	// The htmls and fonts are per language.
	public void Initialize(TextAsset[] htmls, GUISkin skin, Font[] fonts){
		this.htmls = htmls;
		this.skin = skin;
		if(skin != null && fonts != null && fonts.Length > 0){
			skin.font = fonts[Mathf.Min(GlobalSettings.languageIndex, fonts.Length - 1)];
		}
	}
	
	/// <summary>
	/// Opens the editor with the notes and the step title (put into the element "NoteTitle").
	/// Notes keep their line breaks as "<br/>", so the text area shows them as new lines.
	/// </summary>
	public void EditNoteForCurrentStep(string notes, string title){
		Close();
		this.notes = notes.Replace("<br/>", "\n");
		editorUI = new WorldUI("NoteEditor", Screen.width, Screen.height);
		editorUI.Layer = LayerMask.NameToLayer("2D GUI");
		editorUI.SetOrigin(0f, 1f);
		editorUI.document.body.innerHTML = htmls[GlobalSettings.languageIndex].text;
		Element titleElement = editorUI.document.getElementById("NoteTitle");
		if(titleElement != null) titleElement.innerHTML = title;
		MessageHtmlHelper.WireActions(editorUI, InputClickedDown, InputClickedUp);
	}
	
	void OnGUI(){
		if(editorUI == null || editorUI.gameObject == null){
			return;
		}
		GUI.skin = skin;
		notes = GUI.TextArea(new Rect(Screen.width * 0.2f, Screen.height * 0.25f, Screen.width * 0.6f, Screen.height * 0.5f), notes);
	}
	
	public void InputClickedDown(UIEvent myEvent){
		actionOnClickDown = myEvent.target["action"];
	}
	
	// Runs the action when press and release were on the same action.
	public void InputClickedUp(UIEvent myEvent){
		string action = myEvent.target["action"];
		if(actionOnClickDown != action){
			actionOnClickDown = string.Empty;
			return;
		}
		actionOnClickDown = string.Empty;
		
		if(action == "SaveNotes"){
			SideHtmlContentManager content = GetComponent<SideHtmlContentManager>();
			Close();
			content.CreateStepNotes(notes.Replace("\r", string.Empty).Replace("\n", "<br/>"), content.GetStepShowingID());
		} else if(action == "CancelNotes"){
			Close();
		}
	}
	
	void Close(){
		if(editorUI != null){
			Destroy(editorUI.gameObject);
			editorUI = null;
		}
	}
}
