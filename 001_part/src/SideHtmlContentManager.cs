/*
 * Shows lesson step HTML on a PowerUI world-space panel placed over a screen area, and sizes the
 * panel's pixels to match that area. Start loads the per-language step files and the saved font
 * scale. Init must run after Start, because it calls ReadStepContents, which reads the arrays
 * Start fills. Every step's markup is parsed into a dictionary, and an "index" page is built from
 * HtmlManager's document. SetStepContent renders an entry, rescales fonts, wires click handlers
 * through "action" attributes and shows per-step notes kept as text files under the persistent
 * data path. LateUpdate keeps the panel sized to the area and applies wheel scrolling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class SideHtmlContentManager : MonoBehaviour{
	
	// Reference objects
	UIPlaceHTMLRendererArea rendererArea;
	TopHtmlPlacer topArea;
	UniqueLessonManager lessonManager;
	HtmlManager htmlManager;
	RightSideHtmlsManager rightSideManager;
	
	// The UI element that contains all the rendered HTML elements.
	PowerUI.WorldUI sideUI;
	
	// HTML Assets showing structure and contents of the side ui element.
	public TextAsset htmlEmptyStructure;
	/// <summary>
	/// Filled in Start and indexed by language: 0 is EN, 1 is PT, 2 is ES. An entry is null when
	/// its resource was not found.
	/// </summary>
	TextAsset[] htmlContentForSteps;
	/// <summary>
	/// Indexed by GlobalSettings.languageIndex; its text is appended to every step's markup in
	/// ReadStepContents.
	/// </summary>
	public TextAsset[] htmlForStepNotes;
	/// <summary>
	/// Icon markup whose "HH" placeholder is replaced by a CSS size before insertion.
	/// </summary>
	public TextAsset stepNoteImgIconCode;
	public TextAsset[] htmlNoteEditor;
	
	/// <summary>
	/// Maps each trimmed step ID to its unscaled HTML, plus the "index" entry. Because the stored
	/// strings are never modified, re-rendering rescales fonts from the original sizes instead of
	/// compounding.
	/// </summary>
	Dictionary<string, string> stepContents;
	
	StepNotesEditorHandler notesEditor;

	public GUISkin noteEditorSkin;
	public Font[] noteEditorFonts;

	// The resolution of the rendered HTML
	int width = 800;
	/// <summary>
	/// Panel size in HTML pixels, recomputed by Init and ResizeContent. SetStepContent sets width
	/// to -1 on purpose to force a resize.
	/// </summary>
	int height = 500;
	/// <summary>
	/// Start at -1 so the first LateUpdate after Init always sees a change and resizes.
	/// </summary>
	int lastResWidth = -1;
	int lastResHeight = -1;
	/// <summary>
	/// Replaced by Screen.height/2 in Init and in every real resize.
	/// </summary>
	int pixelDensity = 800; // The pixel count per Unity unit in height. Taller = higher resolution
	/// <summary>
	/// Negative, so a positive wheel axis scrolls toward the top. For example, an axis of 0.1 gives
	/// an amount of -25.
	/// </summary>
	float mouseWhellSensitivity = -250.0f;

	// Aproximation constants to map screen to world dimentions
	float refZOffset = -0.05f;
	
	// The ID string of the step currently showing.
	string stepShowing = "index";
	/// <summary>
	/// Taken from the first child of the content before any note icon is prepended; it is passed to
	/// the notes editor.
	/// </summary>
	string stepShowingTitle = string.Empty;
	
	// Font size selection
	float fontSizeBase = 1.0f; // Base for multipling and dividing font sizes in different steps
	/// <summary>
	/// IncreaseFontSize and DecreaseFontSize find fontSizeBase here with exact float equality. If a
	/// saved value is not in the list, IndexOf returns -1: increasing then jumps to 0.6, and
	/// decreasing leaves the value unchanged.
	/// </summary>
	List<float> fontSizes = new List<float>(){0.6f, 0.8f, 1, 1.2f, 1.4f, 1.6f, 1.8f};
	

	string selectedColorForIndex = "#c94023";
	string unselectedColorForIndex = "#2F6496";
	
	
	/// <summary>
	/// Action recorded on mouse down and compared on mouse up. DragPageVertically clears it, so
	/// scrolling between press and release cancels the click.
	/// </summary>
	string actionOnClickDown = string.Empty;
	
	// Use this for initialization
	void Start () {
		// HTMLs with step contents
		TextAsset ta_en = (TextAsset)Resources.Load("htmls/steps/" + Application.loadedLevelName + "_EN", typeof(TextAsset));
		TextAsset ta_pt = (TextAsset)Resources.Load("htmls/steps/" + Application.loadedLevelName + "_PT", typeof(TextAsset));
		TextAsset ta_es = (TextAsset)Resources.Load("htmls/steps/" + Application.loadedLevelName + "_ES", typeof(TextAsset));

		// Only logs an error; the null assets are still stored in the array.
		foreach (int i in GlobalSettings.supportedLanguages) {
			if(i == 0){
				if(ta_en == null) Debug.LogError("Supported languages has 0 (EN) but I could not find htmls/steps/" + Application.loadedLevelName + "_EN");
			}
			if(i == 1){
				if(ta_pt == null) Debug.LogError("Supported languages has 1 (PT) but I could not find htmls/steps/" + Application.loadedLevelName + "_PT");
			}
			if(i == 2){
				if(ta_es == null) Debug.LogError("Supported languages has 2 (ES) but I could not find htmls/steps/" + Application.loadedLevelName + "_ES");
			}
		}

		// The array order must match the language indices checked above and used by
		// GlobalSettings.languageIndex.
		htmlContentForSteps = new TextAsset[3] { ta_en, ta_pt, ta_es };

		if(PlayerPrefs.HasKey("FontSizePref")) {
			fontSizeBase = PlayerPrefs.GetFloat("FontSizePref");
		}
	}
	
	public void Init(UniqueLessonManager lessonManager){
		// HTML areas to be used by the renderer
		rendererArea = ReferenceManager.GetReference("HtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
		topArea = ReferenceManager.GetReference("TopHtmlArea").GetComponent<TopHtmlPlacer>();
		rendererArea.HideHtml();

		// References
		this.lessonManager = lessonManager;
		htmlManager = HtmlManager.Instance;
		rightSideManager = htmlManager.gameObject.GetComponent<RightSideHtmlsManager>();

		// The golden 2D element
		sideUI = new PowerUI.WorldUI("MainContentHTML");
		sideUI.Layer = LayerMask.NameToLayer("2D GUI");
		sideUI.SetOrigin(0f, 1f);
		
		// Half the screen height in pixels per world unit. For example, a 1080-pixel screen gives
		// 540.
		pixelDensity = Screen.height/2;
		
		sideUI.transform.parent = transform;
		
		// Get the screen rect and adapt it
		Rect rect = rendererArea.GetScreenRenderRect();
		
		// Worked numbers for a 1920x1080 screen: cameraWidth is 1920/540 ≈ 3.556 and pixelDensity
		// is 540. A 600x800 rect then gives newWidth = 600*3.556/1920*540 = 600 and newHeight =
		// 800*2/1080*540 = 800, so HTML pixels match screen pixels, truncated to int.
		float cameraWidth = ((float)Screen.width) / (((float)Screen.height)*0.5f);
		
		int newWidth = (int)(((rect.width) * cameraWidth/Screen.width) * pixelDensity);
		int newHeight = (int)(((rect.height) * 2f/Screen.height) * pixelDensity);
		
		width = newWidth;
		height = newHeight;

		// Places the panel at the renderer area, moved 0.05 units against the area's forward
		// direction.
		sideUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward*refZOffset;
		
		sideUI.SetDimensions(width, height);
		sideUI.SetResolution(pixelDensity, pixelDensity);
		sideUI.SetDepthResolution(0.0001f);
		sideUI.TextFilterMode = FilterMode.Point;
		
		// Set the HTML structure
		sideUI.document.body.innerHTML = htmlEmptyStructure.text;
		
		// Make the step contents
		ReadStepContents();

		// The editor is created here, so ExecuteUniqueAction's note actions only work after Init.
		notesEditor = gameObject.AddComponent<StepNotesEditorHandler>();
		notesEditor.Initialize(htmlNoteEditor, noteEditorSkin, noteEditorFonts);
	}
	
	// Update is called once per frame
	void LateUpdate(){
		if(sideUI==null){
			return;
		}
		
		Rect rect = rendererArea.GetScreenRenderRect();
		
		// Compares floored sizes with the last recorded ones. One resize runs now and another
		// three frames later, to catch a rect that is still changing. ResizeContent records the
		// new size, so this stops firing.
		if(Mathf.FloorToInt(rect.width) != lastResWidth || Mathf.FloorToInt(rect.height) != lastResHeight){
			StartCoroutine(ResizeContent(0));
			StartCoroutine(ResizeContent(3));			
		}
		
		if(Input.GetAxis("Mouse ScrollWheel") != 0 && rect.Contains(Input.mousePosition)){
			DragPageVertically((int)(Input.GetAxis("Mouse ScrollWheel") * mouseWhellSensitivity));
		}
	}
	
	// How much to change by at a time?
	public void DragPageVertically(int amount){	
		// Any scroll cancels a pending click, because InputClickedUp compares against this.
		actionOnClickDown = string.Empty;
		
		// The margin is 1.2 times the top area's pixel height. For example, a 100-pixel top area
		// gives 120. Content shorter than height minus 120 cannot scroll and is reset to the top.
		// Otherwise ScrollTop is clamped to the range 0 to ContentHeight - height + 120, so height
		// 800 with content 2000 allows at most 1320.
		float proportionalHeight = ((float)topArea.GetScreenRenderRect().height)/((float)Screen.height);
		
		PowerUI.Element content = sideUI.document.getElementById("theContent");
		
		if(content.style.Computed.ContentHeight < height - (int)(proportionalHeight * Screen.height * 1.2f)) {
			content.scrollTo(0, 0);
			return;
		}
			
		if((content.style.Computed.ScrollTop + amount) < 0) {
			content.scrollTo(0, 0);
		} else if((content.style.Computed.ScrollTop + amount) > content.style.Computed.ContentHeight - height + (int)(proportionalHeight * Screen.height * 1.2f)) {
			content.scrollTo(0, content.style.Computed.ContentHeight - height + (int)(proportionalHeight * Screen.height * 1.2f));
		} else {
			content.scrollBy(0, amount);
		}
	}
	
	/// <summary>
	/// Uses the same limits as DragPageVertically: it returns true when the content fits or is
	/// already scrolled to the maximum, and false before Init.
	/// </summary>
	public bool IsTextScrollEnded() {
		if(topArea==null){
			return false;
		}
		float proportionalHeight = ((float)topArea.GetScreenRenderRect().height)/((float)Screen.height);
		
		PowerUI.Element content = sideUI.document.getElementById("theContent");
		
		if(sideUI==null){
			return false;
		}
		
		if(content.style.Computed.ContentHeight < height - (int)(proportionalHeight * Screen.height * 1.2f)) {
			return true;
		}
			
		if(content.style.Computed.ScrollTop >= content.style.Computed.ContentHeight - height + (int)(proportionalHeight * Screen.height * 1.2f)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Waits the given number of frames, then recomputes the size with the formula from Init. It
	/// always records the rect, but only rebuilds the panel when the pixel size actually differs.
	/// </summary>
	IEnumerator ResizeContent(int framesToWait){
		// First wait
		for(int i=0; i<framesToWait; i++){
			yield return null;
		}
		
		Rect rect = rendererArea.GetScreenRenderRect();
		
		float cameraWidth = ((float)Screen.width) / (((float)Screen.height)*0.5f);
		
		int newWidth = (int)(((rect.width) * cameraWidth/Screen.width) * pixelDensity);
		int newHeight = (int)(((rect.height) * 2f/Screen.height) * pixelDensity);
		
		lastResWidth = Mathf.FloorToInt(rect.width);
		lastResHeight = Mathf.FloorToInt(rect.height);
		
		if(newWidth != width || newHeight != height){
			// Recomputed in case the screen height changed since Init.
			pixelDensity = Screen.height/2;
			
			sideUI.SetResolution(pixelDensity, pixelDensity);
			width = newWidth;
			height = newHeight;
			sideUI.SetDimensions(width, height);
			
			sideUI.UpdateResolution();
			
			sideUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward*refZOffset;
		}
	}
	
	/// <summary>
	/// Steps to the next size in the list, unless it is already the largest. It then re-renders the
	/// current step, so every font is rescaled from its stored size, notifies the right-side
	/// manager and saves the preference.
	/// </summary>
	public void IncreaseFontSize() {
		if(fontSizes.IndexOf(fontSizeBase) < fontSizes.Count-1) {
			fontSizeBase = fontSizes[fontSizes.IndexOf(fontSizeBase)+1];
		}
		SetStepContent(stepShowing);
		rightSideManager.FontChangedSize();
		PlayerPrefs.SetFloat("FontSizePref", fontSizeBase);
		print("Font pref set to " + fontSizeBase);
	}
	
	/// <summary>
	/// Mirror of IncreaseFontSize: steps down unless already at the smallest size.
	/// </summary>
	public void DecreaseFontSize() {
		if(fontSizes.IndexOf(fontSizeBase) > 0) {
			fontSizeBase = fontSizes[fontSizes.IndexOf(fontSizeBase)-1];
		}
		SetStepContent(stepShowing);
		rightSideManager.FontChangedSize();
		PlayerPrefs.SetFloat("FontSizePref", fontSizeBase);
		print("Font pref set to " + fontSizeBase);
	}
	
	
	public float GetFontSizeBase() {
		return fontSizeBase;
	}
	
	string msg = string.Empty;
	
	/// <summary>
	/// Draws msg in a fixed 800x500 box at the screen's top-left whenever msg is not empty.
	/// </summary>
	private void OnGUI(){
		if(msg != string.Empty){
			GUI.Box(new Rect(0, 0, 800, 500), msg);	
		}
	}

	
	// Set the contents of the side html.
	public void SetStepContent(string stepID){
		
		PowerUI.Element content = sideUI.document.getElementById("theContent");
		
		// On the index page, each "((IDIcn))" placeholder becomes either the note icon sized 0px
		// or nothing. The icon's real size is set in the div loop below, once the font size is
		// known.
		if(stepID=="index"){
			string html = stepContents[stepID];
			
			foreach(string s in htmlManager.GetAllStepIds()){
				string target = "((" + s + "Icn))";
				
				if(StepHasNotes(s)){
					string actualCode = this.stepNoteImgIconCode.text.Replace("HH", "0px");
					html = html.Replace(target, actualCode);
				} else {
					html = html.Replace(target, string.Empty);
				}
			}
			content.innerHTML = html;
		} else {
			// The Dictionary indexer throws KeyNotFoundException if stepID has no entry.
			content.innerHTML = stepContents[stepID];
		}
		
		// Resize all text and line heights accordingly to the content
		foreach(PowerUI.Element div in content.getElementsByTagName("div")){
			// Font size
			if(div.style.fontSize != null && div.style.fontSize.Contains("px")){
				int myFontSize = Int32.Parse(div.style.fontSize.Replace("px", string.Empty));
				myFontSize = (int)(myFontSize*fontSizeBase);
				
				div.style.fontSize = myFontSize + "px";
			} else if(div.style.fontSize != null && div.style.fontSize.Contains("em")){
					float myFontSize = Single.Parse(div.style.fontSize.Replace("em", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
					myFontSize *= fontSizeBase;
					div.style.fontSize = myFontSize.ToString(System.Globalization.CultureInfo.InvariantCulture) + "em";
			}
			
			// Add event dispatchers
			if(div["action"]!=null && div["action"]!=string.Empty){
				div.OnMouseDown += this.InputClickedDown;
				div.OnMouseUp += this.InputClickedUp;
			}
			
			// Index entries whose id matches the selected step, part or lesson are drawn in the
			// selected color; every other entry with an id gets the unselected color.
			if(stepID=="index"){
				if(div["id"] != null && 
					(div["id"] == htmlManager.GetSelectedStepID() || 
					 div["id"] == htmlManager.GetSelectedPartID() || 
					 div["id"] == htmlManager.GetSelectedLessonID())
				){
					 div.style.color = selectedColorForIndex;
				} else
				if(div["id"] != null){
					div.style.color = unselectedColorForIndex;
				}
				
				// Adjust img to font size;
				if(div["class"] != null && div["class"]=="indexStep" && StepHasNotes(div["id"])){
					div.getElementByTagName("img").style.height = div.style.fontSize;
					div.getElementByTagName("img").style.width = div.style.fontSize;
				}
			}
		}
		foreach(PowerUI.Element span in content.getElementsByTagName("span")){
			// Font size
			if(span.style.fontSize != null && span.style.fontSize.Contains("px")){
				int myFontSize = Int32.Parse(span.style.fontSize.Replace("px", string.Empty));
				myFontSize = (int)(myFontSize*fontSizeBase);
				
				span.style.fontSize = myFontSize + "px";
			} else if(span.style.fontSize != null && span.style.fontSize.Contains("em")){
					float myFontSize = Single.Parse(span.style.fontSize.Replace("em", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
					myFontSize *= fontSizeBase;
					span.style.fontSize = myFontSize.ToString(System.Globalization.CultureInfo.InvariantCulture) + "em";
			}
			
			// Add event dispatchers
			if(span["action"]!=null && span["action"]!=string.Empty){
				span.OnMouseDown += this.InputClickedDown;
				span.OnMouseUp += this.InputClickedUp;
			}
		}
		foreach(PowerUI.Element input in content.getElementsByTagName("input")){
			if(input["action"]!=null && input["action"]!=string.Empty){
				input.OnMouseDown += this.InputClickedDown;
				input.OnMouseUp += this.InputClickedUp;
			}
		}
		foreach(PowerUI.Element td in content.getElementsByTagName("td")){
			if(td["action"]!=null && td["action"]!=string.Empty){
				td.OnMouseDown += this.InputClickedDown;
				td.OnMouseUp += this.InputClickedUp;
			}
		}
		
		foreach(PowerUI.Element td in content.getElementsByTagName("div")){
			if(td["action"]!=null && td["action"]!=string.Empty){
				td.OnMouseDown += this.InputClickedDown;
				td.OnMouseUp += this.InputClickedUp;
			}
		}
		
		// The first child is treated as the step title and read before the note icon is prepended
		// to it.
		stepShowingTitle = content.childNodes[0].innerHTML;

		// Notes
		PowerUI.Element addNoteButton = sideUI.document.getElementById("AddNotesDiv");

		// The notes controls exist only if the structure has them. The second child's font size
		// decides how large the note icons are.
		if(addNoteButton != null){
			PowerUI.Element editNoteButton = sideUI.document.getElementById("EditNotesDiv");
			PowerUI.Element noteContent = sideUI.document.getElementById("NotesDiv");
			
			string chosenFontSize = content.childNodes[1].style.fontSize;

			if(StepHasNotes(stepID)){
				// The icon is inserted as markup, so SetupNoteIcon waits a frame before it sizes
				// the icon and attaches its handlers.
				content.childNodes[0].innerHTML = stepNoteImgIconCode.text.Replace("HH", chosenFontSize) + " " + content.childNodes[0].innerHTML;
				StartCoroutine(this.SetupNoteIcon(content.childNodes[0]));

				editNoteButton.style.display = "block";
				editNoteButton.getElementByTagName("img").style.height = chosenFontSize;
				editNoteButton.getElementByTagName("img").style.width = chosenFontSize;
				addNoteButton.style.display = "none";
				noteContent.style.display = "block";
				// The saved notes are shown under a 10px spacer and followed by two line breaks.
				noteContent.innerHTML = "<div style='height:10px;'></div>" + GetStepNotes(stepID) + "<br/><br/>";
			} else {
				editNoteButton.style.display = "none";
				addNoteButton.style.display = "block";
				noteContent.style.display = "none";

				addNoteButton.getElementByTagName("img").style.height = chosenFontSize;
				addNoteButton.getElementByTagName("img").style.width = chosenFontSize;
			}
		}


		// Forces a relayout. The panel is shrunk by 2 pixels and width is set to -1, so
		// ResizeContent(1) always sees a mismatch next frame and restores the true size. For
		// example, 600 becomes 598, then 600 again.
		sideUI.SetDimensions(width - 2, height);
		sideUI.UpdateResolution();
		width = -1;
		StartCoroutine( ResizeContent(1) );
		sideUI.document.getElementById("theContent").scrollTo(0, 0);
		rendererArea.ShowHtml();
		// Stored after rendering; font changes and CreateStepNotes re-render whatever this holds.
		stepShowing = stepID;
		
		// Go to current step
		if(htmlManager.GetSelectedStepID() != string.Empty && stepID=="index"){
			StartCoroutine(this.ScrollIndexToSelected());
		}
	}

	/// <summary>
	/// Waits one frame for layout, plus 0.25 s if less than 10% of the area is showing. It then
	/// scrolls so the selected entry sits inside the visible region. Example: offsetTop 1500, entry
	/// height 30, panel height 800 and top area 100 give 1560 - (800 - 140) = 900. Negative results
	/// are clamped to 0.
	/// </summary>
	public IEnumerator ScrollIndexToSelected(){
		yield return null;
		
		
		if(rendererArea.GetHtmlShowingPercentage() < 0.1f){
			yield return new WaitForSeconds(0.25f);
		}
		
		PowerUI.Element target = sideUI.document.getElementById(htmlManager.GetSelectedStepID());
		
		int scrollTargetForIndex = (target.computedStyle.OffsetTop + target.computedStyle.PixelHeight * 2);
		
		// Height of the top rect
		float topRectHeight = ((float)topArea.GetScreenRenderRect().height)/((float)Screen.height);
		
		int scrollPos = scrollTargetForIndex - (height - (int)(topRectHeight * Screen.height * 1.4f));
		
		if(scrollPos < 0){
			scrollPos = 0;
		}
		
		sideUI.document.getElementById("theContent").scrollTo(0, scrollPos);
	}
	
	public string GetStepShowingID(){
		return stepShowing;
	}
	
	// Input events
	
	public void InputClickedDown(PowerUI.UIEvent myEvent) {
		actionOnClickDown = myEvent.target["action"];
	}
	
	/// <summary>
	/// A release only counts if it carries the same action as the press. "Expand:X" shows element
	/// X, rewrites the action to "Contract:X" and flips a leading "+" to "-"; contracting does the
	/// reverse. The rewritten action is then passed on to ExecuteUniqueAction.
	/// </summary>
	public void InputClickedUp(PowerUI.UIEvent myEvent) {
		// Only click actions that are for the same
		if(actionOnClickDown != myEvent.target["action"]){
			actionOnClickDown = string.Empty;
			return;
		}
		
		// Input click
		if(myEvent.target["action"].Contains("Expand:")){
			PowerUI.Element toExpand = myEvent.worldUI.document.getElementById(myEvent.target["action"].Replace("Expand:", string.Empty));
			if(toExpand != null){
				toExpand.style.display = "block";
			}
			
			myEvent.target["action"] = myEvent.target["action"].Replace("Expand", "Contract");
			
			if(myEvent.target.innerHTML.StartsWith("+")){
				myEvent.target.innerHTML = "-" + myEvent.target.innerHTML.Substring(1);	
			} 
		} else if(myEvent.target["action"].Contains("Contract")){
			PowerUI.Element toContract = myEvent.worldUI.document.getElementById(myEvent.target["action"].Replace("Contract:", string.Empty));
			if(toContract != null){
				toContract.style.display = "none";
			}
			
			myEvent.target["action"] = myEvent.target["action"].Replace("Contract", "Expand");
			
			if(myEvent.target.innerHTML.StartsWith("-")){
				myEvent.target.innerHTML = "+" + myEvent.target.innerHTML.Substring(1);	
			} 
		}
		
		actionOnClickDown = string.Empty;
		
		this.ExecuteUniqueAction(myEvent.target["action"]);
	}
	
	/// <summary>
	/// Matches by substring, so the first branch that matches wins. AddNotes and EditNotes both
	/// open the editor with the current notes and title. Any action matching no branch, including a
	/// rewritten Contract or Expand action, goes to the lesson manager.
	/// </summary>
	void ExecuteUniqueAction(string action){
		if(action.Contains("selectStep:")){
			htmlManager.SelectStepByID(action.Replace("selectStep:", string.Empty));
		} else
		if(action.Contains("selectPart:")){
			htmlManager.ScrollToPart(action.Replace("selectPart:", string.Empty));
		} else if(action.Contains("selectLesson:")){
			htmlManager.ScrollToLesson(action.Replace("selectLesson:", string.Empty));
		} else if(action.Contains("AddNotes")){
			notesEditor.EditNoteForCurrentStep(this.GetStepNotes(this.stepShowing), this.stepShowingTitle);
		} else if(action.Contains("EditNotes")){
			notesEditor.EditNoteForCurrentStep(this.GetStepNotes(this.stepShowing), this.stepShowingTitle);
		}
		else if(action.Contains("ScrollToComment")){
			StartCoroutine(ScrollContentToNotes());
		}
		
		else {
			lessonManager.ExecuteUniqueAction(action);
		}
	}
	
	private void ReadStepContents(){
		stepContents = new Dictionary<string, string>();
		
		// Splits on each newline character separately, so "\r\n" yields empty lines, which add
		// nothing when appended.
		string[] lines = htmlContentForSteps[GlobalSettings.languageIndex].text.Split(Environment.NewLine.ToCharArray());

		// Read contents from file
		StringBuilder content = null;
		string id = string.Empty;
		string notes = htmlForStepNotes[GlobalSettings.languageIndex].text;
		if(GlobalSettings.indiVersion){
			notes = string.Empty;
		}

		// A line starting with "#" closes the previous step and opens one whose ID is the rest of
		// the line. Following lines are right-trimmed and joined with no separator, so "#s1",
		// "<p>a</p>", "<p>b</p>" gives s1 = "<p>a</p><p>b</p>" plus the notes markup. Lines before
		// the first "#" and lines under a bare "#" are dropped. Duplicate IDs throw
		// ArgumentException.
		foreach(string s in lines){
			if(s.StartsWith("#")){
				if(content != null && id != string.Empty){
					stepContents.Add(id.TrimEnd(), content.ToString() + notes);
					id = string.Empty;
					content = null;
				}
				content = new StringBuilder();
				id = s.Substring(1);
			} else if(content != null && id != string.Empty){
				content.Append(s.TrimEnd());
			}
		}
		
		// Last one
		if(content != null && id != string.Empty){
			stepContents.Add(id.TrimEnd(), content.ToString() + notes);
		}
		
		// Check consistency
		List<string> allStepIds = this.gameObject.GetComponent<HtmlManager>().GetAllStepIds();
		foreach(string s in allStepIds){
			if(!stepContents.ContainsKey(s)){
				Debug.LogError("Step " + s + " is not defined in step contents file.");	
			}
		}
		
		foreach(string s in stepContents.Keys){
			if(!allStepIds.Contains(s)){
				Debug.LogError("Step " + s + " is defined in step contents file, but does not exist in header file.");	
			}
		}
		
		
		
		// Add index
		PowerUI.WorldUI worldUI = 	this.gameObject.GetComponent<HtmlManager>().GetWorldUI();
		StringBuilder index = new StringBuilder();
		index.Append("<div style=\"line-height:1.6;\">");

		index.Append("<div class=\"contentTitle\">" + LanguageManager.GetMessage("INDEX_HEADER") + "</div>");

		int headerSep = 10;
		foreach(PowerUI.Element div in worldUI.document.body.getElementsByTagName("div")){
			if( div["class"] != null && div["class"]=="lessonHeader"){
				index.Append("<center><div style='border:solid; border-bottom:1px; border-color:#C0C6DF; padding-top:" + headerSep + "px; width:92%;'></div></center>");
				if(headerSep==10) headerSep = 20;
				index.Append("<div class=\"indexLesson\" action=\"selectLesson:" + div["id"] + "\" id=\"" + div["id"] + "\">" + div.innerHTML +"</div>");
			}
			
			if(div["class"]!=null && div["class"]=="lessonPartStepCombinedTop"){
				index.Append("<div class=\"indexPart\" action=\"selectPart:" + div["id"] + "\" id=\"" + div["id"] + "\">" + div.innerHTML +"</div>");
			}
			
			if(div["class"]!=null &&  div["class"]=="lessonStepHeader"){
				// Left as a placeholder, to be replaced or removed by SetStepContent on each
				// render.
				string target = "((" + div["id"] + "Icn))";
				index.Append("<div class=\"indexStep\" action=\"selectStep:" + div["id"] + "\" id=\"" + div["id"] + "\">" + target + " " + div.innerHTML +"</div>");
			}
		}
		index.Append("</div>");
		
		// A step file that also defines "index" makes this Add throw.
		stepContents.Add("index", index.ToString());
		this.SetStepContent("index");
	}
	
	public PowerUI.WorldUI GetWorldUI(){
		return sideUI;
	}
	
	// Notes
	private bool StepHasNotes(string stepID){
		// A step has notes exactly when its file exists at
		// persistentDataPath/scene/stepID_notes.txt.
		string finalPath = Application.persistentDataPath + "/" + Application.loadedLevelName + "/" + stepID + "_notes.txt";
		if(XFile.Exists(finalPath)){
			return true;
		}

		return false;
	}

	/// <summary>
	/// Writes or overwrites the notes file, then re-renders the step held in stepShowing and
	/// scrolls to the notes.
	/// </summary>
	public void CreateStepNotes(string notes, string stepID){
		// Create folder if needed
		XDirectory.Create(Application.persistentDataPath + "/" + Application.loadedLevelName);

		// Create file, overwriting old one
		string finalPath = Application.persistentDataPath + "/" + Application.loadedLevelName + "/" + stepID + "_notes.txt";;
		XFile.WriteAllText(finalPath, notes);

		// Change step contents
		SetStepContent(stepShowing);
		StartCoroutine(ScrollContentToNotes());
	}

	/// <summary>
	/// Uses the same waits and scroll formula as ScrollIndexToSelected, aimed at NotesDiv.
	/// </summary>
	public IEnumerator ScrollContentToNotes(){
		yield return null;
		
		
		if(rendererArea.GetHtmlShowingPercentage() < 0.1f){
			yield return new WaitForSeconds(0.25f);
		}
		
		PowerUI.Element target = sideUI.document.getElementById("NotesDiv");
		
		int scrollTargetForIndex = (target.computedStyle.OffsetTop + target.computedStyle.PixelHeight * 2);
		
		// Height of the top rect
		float topRectHeight = ((float)topArea.GetScreenRenderRect().height)/((float)Screen.height);
		
		int scrollPos = scrollTargetForIndex - (height - (int)(topRectHeight * Screen.height * 1.4f));
		
		if(scrollPos < 0){
			scrollPos = 0;
		}
		
		sideUI.document.getElementById("theContent").scrollTo(0, scrollPos);
	}

	/// <summary>
	/// Runs one frame after the icon markup is inserted. It sizes the icon to the title's font size
	/// and attaches click handlers, so the icon's action is dispatched like any other.
	/// </summary>
	public IEnumerator SetupNoteIcon(PowerUI.Element title){
		yield return null;
		if(title == null){
			yield break;
		}
		PowerUI.Element icon = title.getElementByTagName("img");
		if(icon == null){
			yield break;
		}

		icon.style.height = title.style.fontSize;
		icon.style.width = title.style.fontSize;
		icon.OnMouseDown += this.InputClickedDown;
		icon.OnMouseUp += this.InputClickedUp;
	}

	/// <summary>
	/// Returns an empty string when no file exists; otherwise it joins the file's lines with no
	/// separator between them.
	/// </summary>
	private string GetStepNotes(string stepID){
		string finalPath = Application.persistentDataPath + "/" + Application.loadedLevelName + "/" + stepID + "_notes.txt";
		if(!XFile.Exists(finalPath)){
			return string.Empty;
		}

		XStreamReader sr = XFile.OpenText(finalPath);  
		string result = string.Empty;
		while (true){
			string line = sr.ReadLine();
			if (line == null){
				break;
			}
			result += line;
		}
		sr.Close();
		
		return result;
	}
}
