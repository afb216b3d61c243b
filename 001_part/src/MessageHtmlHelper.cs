using UnityEngine;
using System.Collections;
using PowerUI;

/// <summary>
/// Shows an HTML message over the whole screen in a WorldUI of its own, lets a target script set it
/// up, and closes it after its time or on request. A new message replaces the one showing.
/// </summary>
public class MessageHtmlHelper : MonoBehaviour{
	
	WorldUI messageUI;
	
	public void ShowFullScreenHtmlMessage(TextAsset html, float seconds, GameObject target, string setupMethod){
		CloseMessage();
		messageUI = new WorldUI("FullScreenMessage", Screen.width, Screen.height);
		messageUI.Layer = LayerMask.NameToLayer("2D GUI");
		messageUI.SetOrigin(0f, 1f);
		messageUI.document.body.innerHTML = html.text;
		target.SendMessage(setupMethod, messageUI);
		StartCoroutine(CloseAfter(messageUI, seconds));
	}
	
	// Closes the message only if it is still the one showing.
	IEnumerator CloseAfter(WorldUI ui, float seconds){
		yield return new WaitForSeconds(seconds);
		if(ui == messageUI){
			CloseMessage();
		}
	}
	
	public void CloseMessage(){
		if(messageUI != null){
			Destroy(messageUI.gameObject);
			messageUI = null;
		}
	}
	
	// Hands the press and release of every element of the page that has an action to the handlers.
	public static void WireActions(WorldUI ui, UIEventHandler down, UIEventHandler up){
		foreach(string tag in new string[]{"div", "span", "td", "input", "img"}){
			foreach(Element e in ui.document.body.getElementsByTagName(tag)){
				if(e["action"] != null && e["action"] != string.Empty){
					e.OnMouseDown += down;
					e.OnMouseUp += up;
				}
			}
		}
	}
}
