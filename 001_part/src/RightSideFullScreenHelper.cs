using UnityEngine;
using System;
using System.Collections.Generic;
using System.Security;
using PowerUI;

/// <summary>
/// Sets up the right menu's full-screen messages: the info / go-pro message, and the registration
/// panel, whose key info fields are edited in IMGUI text fields and saved with SecurityHelper.
/// </summary>
public class RightSideFullScreenHelper : MonoBehaviour{
	
	public float fontMultiplyer = 1.0f;
	public MessageHtmlHelper messager;
	
	GUISkin skin;
	string actionOnClickDown = string.Empty;
	
	// The registration panel showing, null when none.
	WorldUI registrationUI;
	// Key info fields, in the order of SecurityHelper.SaveKeyInfoFromFile.
	static readonly string[] fieldNames = {"district", "school", "class", "state", "city", "institutionType", "personType", "firstName", "lastName", "email", "phone", "birthDate"};
	string[] fieldValues = new string[12];
	
	// The fonts are per language, like the HTMLs.
	public void Initialize(GUISkin skin, Font[] fonts){
		this.skin = skin;
		if(skin != null && fonts != null && fonts.Length > 0){
			skin.font = fonts[Mathf.Min(GlobalSettings.languageIndex, fonts.Length - 1)];
		}
	}
	
	public void SetupGoProHtml(WorldUI ui){
		registrationUI = null;
		Setup(ui);
	}
	
	/// <summary>
	/// Shows the stored key info in the elements whose id is a field name and opens the fields for
	/// editing.
	/// </summary>
	public void SetupRegistrationHtml(WorldUI ui){
		Setup(ui);
		registrationUI = ui;
		List<string> info = SecurityHelper.GetKeyInfoFromFile();
		for(int i = 0; i < fieldNames.Length; i++){
			fieldValues[i] = string.Empty;
			if(info != null){
				foreach(string s in info){
					if(s.StartsWith(fieldNames[i] + "=")) fieldValues[i] = s.Substring(fieldNames[i].Length + 1);
				}
			}
			Element e = ui.document.getElementById(fieldNames[i]);
			if(e != null) e.innerHTML = SecurityElement.Escape(fieldValues[i]);
		}
	}
	
	// Scales the divs' inline font sizes and wires the elements that have an action.
	void Setup(WorldUI ui){
		foreach(Element div in ui.document.body.getElementsByTagName("div")){
			string size = div.style.fontSize;
			if(size != null && size.Contains("px")){
				div.style.fontSize = (int)(Int32.Parse(size.Replace("px", string.Empty)) * fontMultiplyer) + "px";
			} else if(size != null && size.Contains("em")){
				div.style.fontSize = (Single.Parse(size.Replace("em", string.Empty), System.Globalization.CultureInfo.InvariantCulture) * fontMultiplyer).ToString(System.Globalization.CultureInfo.InvariantCulture) + "em";
			}
		}
		MessageHtmlHelper.WireActions(ui, InputClickedDown, InputClickedUp);
	}
	
	void OnGUI(){
		if(registrationUI == null || registrationUI.gameObject == null){
			return;
		}
		GUI.skin = skin;
		float h = 24 * fontMultiplyer;
		float w = Screen.width * 0.2f;
		for(int i = 0; i < fieldNames.Length; i++){
			Rect r = new Rect(Screen.width * 0.3f, Screen.height * 0.15f + i * h * 1.2f, w, h);
			GUI.Label(r, fieldNames[i]);
			r.x += w;
			fieldValues[i] = GUI.TextField(r, fieldValues[i]);
		}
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
		
		if(action == "SaveRegistration" && registrationUI != null){
			string[] v = fieldValues;
			SecurityHelper.SaveKeyInfoFromFile(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7], v[8], v[9], v[10], v[11]);
			// Tells ServerCallHelper to send the changed key info.
			PlayerPrefs.SetInt("kyInfChng", 1);
			PlayerPrefs.Save();
			Close();
		} else if(action == "CloseMessage"){
			Close();
		} else if(action == "BuyPro"){
			Close();
			GetComponent<RightSideHtmlsManager>().ExecuteUniqueAction("ShowProTools");
		} else {
			GetComponent<RightSideHtmlsManager>().ExecuteUniqueAction(action);
		}
	}
	
	void Close(){
		registrationUI = null;
		messager.CloseMessage();
	}
}
