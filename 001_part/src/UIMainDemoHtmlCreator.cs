/*
 * Builds and runs a full-screen PowerUI menu from per-language HTML assets. Start creates a
 * WorldUI, loads the page for GlobalSettings.languageIndex, rescales fonts and preview images,
 * wires mouse handlers to every element with an action attribute, and builds the per-lesson index
 * panels in a coroutine. A click counts only as a mouse-down and mouse-up on the same element, and
 * the action prefix then sends it to scene loading, purchase, section scrolling or index
 * show/hide. Unlocked scene names live in the static _enabledScenes list, which is filled from the
 * inspector, PlayerPrefs and Unibiller purchase counts. EvaluateLockedScenes uses that list to
 * swap locked preview images.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using PowerUI;

public class UIMainDemoHtmlCreator: MonoBehaviour,UIMainHtmlCreatorProtocol{

	/// <summary>
	/// Set only once a scene load starts. From then on, LateUpdate writes its progress into the
	/// loadPerc element.
	/// </summary>
	private AsyncOperation async;


	/// <summary>
	/// Its position, plus refZOffset along its forward axis, places the WorldUI in Start, after
	/// font scaling and on every resize.
	/// </summary>
	public GameObject rendererArea;

	/// <summary>
	/// Assigned to PowerUI.Input.CameraFor3DInput in Start, so pointer input on the UI goes through
	/// this camera.
	/// </summary>
	public Camera uiCamera;

	private WorldUI myUI;
	/// <summary>
	/// Indexed by GlobalSettings.languageIndex. The chosen asset's text becomes the whole body of
	/// the menu.
	/// </summary>
	public TextAsset[] HtmlFiles;
	/// <summary>
	/// Also indexed by language. When it has no entry for the current language, Scene: actions load
	/// synchronously with no loading page.
	/// </summary>
	public TextAsset[] loadingHtmls;

	/// <summary>
	/// Entry i feeds the ContentIndex{i} panel, and its headers list is again indexed by language.
	/// </summary>
	public List<HtmlLanguageHeaders> lessonHeadersForIndexes;

	/// <summary>
	/// Both start at -1 so the first LateUpdate sees a change and runs the full resize path.
	/// Setting lastWidth back to -1 forces another pass.
	/// </summary>
	int lastWidth = -1;
	int lastHeight = -1;

	void Awake(){


		AnalyticsManager.OnSelectScene(Application.loadedLevelName);
		UI.WorldInputMode = PowerUI.InputMode.Screen;

		// Load all documents now:
		UI.Start();

		// Must have a renderer area:
		if(rendererArea == null){

			// The fallback lookup by name runs only when the inspector left the field empty, and
			// the error is still logged.
			Debug.LogError("Inject the renderer area!");
			rendererArea = GameObject.Find("MainHtmlRenderArea");

		}

		if (uiCamera == null) {

			Debug.LogError("Inject the ui Camera!");
			uiCamera = GameObject.Find ("Camera").camera;

		}

	}



	// Use this for initialization
	void Start () {


		UI.RenderMode = RenderMode.NoAtlas;

		// Set startup rate for the ui.
		UI.SetRate(30);

		// Create our ui:
		myUI = new WorldUI("MainHtml", 0, 0);

		// Special layer for our 2D GUI cameras - inherits culling from UICamera (as set in the inspector).
		myUI.Layer = LayerMask.NameToLayer("2D GUI");

		// Enforce 3D input always (because the canvas may create events).
		PowerUI.Input.CameraFor3DInput = uiCamera;

		// Setup the dimensions:
		myUI.SetDimensions(Screen.width,Screen.height);

		// Set the resolution - how many pixels tall a "%" is.
		myUI.SetResolution(Screen.height/2,Screen.height/2);

		// Set the depth resolution - how far apart documents are, in world units.
		myUI.SetDepthResolution(0.05f);

		// Set the origin in the top left corner:
		myUI.SetOrigin(0f,1f);

		// Forces LateUpdate to reapply dimensions, resolution and fonts on the next frame, even
		// though they were just set here.
		lastWidth = -1;
		lastHeight = -1;

		myUI.TextFilterMode = FilterMode.Point;
		// Replacing the body discards earlier content. Every later lookup by id or class depends
		// on this markup.
		myUI.document.body.innerHTML = HtmlFiles[GlobalSettings.languageIndex].text;

		// Each frame in which the size check fires, LateUpdate repeats this same placement.
		myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;

		// Runs across several frames. Its first two yields come before the preview sizes are read
		// from computed widths.
		StartCoroutine(SetCorrectFontSizes());

		RegisterActionListeners();


		// A zero drag only caches the strip, background and arrow elements on first use, counts
		// the sections, clamps the current offset and sets arrow visibility.
		DragSections(0f);

		// With more than three sections, the strip is drawn at -30% and tweened back to 0 over one
		// second as a hint that it scrolls. SetScrollTimeBack restores the 0.5 s duration after
		// two seconds.
		if (numberOfSections > 3) {
			scrollTotalTime = 1.0f;
			StartCoroutine (SetScrollTimeBack ());

			sections.style.left = "-30%";
			scrollStartPos = -30;
			scrollTarget = 0;
			scrollTime = scrollTotalTime;
			// Started by name so the ScrollLeft and ScrollRight handlers can stop it with
			// StopCoroutine("TweenScroll").
			StartCoroutine("TweenScroll");
		}



		StartCoroutine (SetIndexesContent ());
	

		// The static list outlives this instance, so it is seeded from the inspector list only
		// while it is still null. Later loads keep earlier unlocks.
		if(_enabledScenes == null){
			_enabledScenes = new List<string>();
			foreach(string enabled in enabledScenes){
				_enabledScenes.Add (enabled);
			}
		}



		// Records each preview element's style in document order. EvaluateLockedScenes finds an
		// element's entry by that same index, so this must run after the body is set.
		oldStyles = new List<PowerUI.Css.ElementStyle>();
		foreach(Element itemElem in myUI.document.getElementsByClassName("SectionPrevImg")){
			oldStyles.Add (itemElem.style);
			// A scene also counts as unlocked when PlayerPrefs holds "enabled" under its name,
			// which is the action value without the Scene: prefix.
			if(itemElem["action"] != null && PlayerPrefs.GetString(itemElem["action"].Replace("Scene:",string.Empty)) == "enabled"){
				_enabledScenes.Add (itemElem["action"].Replace("Scene:",string.Empty));
			}
		}
		//Connections with unibill!
		Unibiller.onBillerReady += 			BillerReady;
		Unibiller.onPurchaseComplete +=		ReloadAfterPurchase;
		Unibiller.onDownloadCompletedEvent += 		DownloadCompletedEvent;
		Unibiller.onDownloadCompletedEventString += 		DownloadCompletedEventString;
		Unibiller.onDownloadFailedEvent += 		DownloadFailedEvent;
		Unibiller.onDownloadProgressedEvent += 		DownloadProgressedEvent;
		Unibiller.onPurchaseCancelled += 		PurchaseCancelled;
		Unibiller.onPurchaseCompleteEvent += 		PurchaseCompleteEvent;
		Unibiller.onPurchaseFailed += 		PurchaseFailed;
		Unibiller.onPurchaseRefunded += 		PurchaseRefunded;
		Unibiller.onTransactionsRestored += 		TransactionsRestored;

		Unibiller.Initialise();

		// Applies locks at once from the inspector and PlayerPrefs data. BillerReady runs this
		// again when store purchase counts are known.
		EvaluateLockedScenes();

	}



	/// <summary>
	/// On a full or partial store success, maps each purchasable item to a scene name and syncs its
	/// purchase state into _enabledScenes and PlayerPrefs. Language 0 uses only items whose name
	/// contains LangEN, with that marker removed; for example, "Lesson3LangEN" becomes scene
	/// "Lesson3". Other languages use only items without the marker, under their own name. Each
	/// used item is stored in purchasableItems by scene name for BuyItem, and then the lock images
	/// are reevaluated.
	/// </summary>
	public void BillerReady(UnibillState result){
		Debug.Log ("QueryItXpto");
		if(result == UnibillState.SUCCESS || result == UnibillState.SUCCESS_WITH_ERRORS){

			Debug.Log ("Initial Success");
			if(_enabledScenes == null){
				_enabledScenes = new List<string>();
				foreach(string enabled in enabledScenes){
					_enabledScenes.Add (enabled);
				}
			}
			if(purchasableItems == null){
				purchasableItems = new Dictionary<string,PurchasableItem>();
			}
			foreach(PurchasableItem pItem in Unibiller.AllPurchasableItems){
				if(GlobalSettings.languageIndex == 0){
					if(pItem.name.Contains("LangEN")){
						string sceneName = pItem.name.Replace("LangEN",string.Empty);
						if(Unibiller.GetPurchaseCount(pItem)>0){
							//This has been purchased

							_enabledScenes.Add(sceneName);
							PlayerPrefs.SetString(sceneName,"enabled");
						}
						else{

							// A zero purchase count writes "disabled", but any entry already in
							// _enabledScenes stays there.
							PlayerPrefs.SetString(sceneName,"disabled");
						}
						PlayerPrefs.Save ();
						purchasableItems[sceneName] = pItem;
					}
				}
				else{
					if(!pItem.name.Contains("LangEN")){
						string sceneName = pItem.name;
						if(Unibiller.GetPurchaseCount(pItem)>0){
							//This has been purchased

							_enabledScenes.Add(sceneName);
							PlayerPrefs.SetString(sceneName,"enabled");
						}
						else{

							PlayerPrefs.SetString(sceneName,"disabled");
						}
						PlayerPrefs.Save ();
						purchasableItems[sceneName] = pItem;
					}
				}

				}
			EvaluateLockedScenes();
		}

		else{
			//It went wrong...
		}
	}

	private void DownloadCompletedEvent(PurchasableItem pi, DirectoryInfo di){
	}

	private void DownloadCompletedEventString(PurchasableItem pi, string s){

	}

	private void DownloadFailedEvent(PurchasableItem pi, string s){
	}

	private void DownloadProgressedEvent(PurchasableItem pi, int i){
	}

	private void PurchaseCancelled(PurchasableItem pi){
	}

	private void PurchaseCompleteEvent(PurchaseEvent pe){
	}

	private void PurchaseFailed(PurchasableItem pi){

		// OnGUI shows this text over the whole screen until LateUpdate clears it after about three
		// seconds.
		msg = LanguageManager.GetMessage("INN_APP_FAILED");
	}

	private void PurchaseRefunded(PurchasableItem pi){
	}

	private void TransactionsRestored(bool b){
	}





	/// <summary>
	/// Sets the background of each SectionPrevImg element whose action names a scene. An unlocked
	/// scene gets its recorded original image. A locked one gets that image name with .png and
	/// _locked removed and _locked.png appended, so a.png becomes a_locked.png. The saved style is
	/// found by the element's index in a fresh class lookup, so the document must hold the same
	/// elements, in the same order, as when oldStyles was filled.
	/// </summary>
	public void EvaluateLockedScenes(){

		if(_enabledScenes == null){
			_enabledScenes = new List<string>();
			foreach(string enabled in enabledScenes){
				_enabledScenes.Add (enabled);
			}
		}
		foreach(Element itemElem in myUI.document.getElementsByClassName("SectionPrevImg")){
			if(itemElem["action"] != null && _enabledScenes.Contains(itemElem["action"].Replace("Scene:",string.Empty))){
				itemElem.style.backgroundImage = oldStyles[myUI.document.getElementsByClassName("SectionPrevImg").IndexOf(itemElem)].backgroundImage;
			}
			else if (itemElem["action"] != null && itemElem["action"].Contains("Scene:")){
				itemElem.style.backgroundImage = oldStyles[myUI.document.getElementsByClassName("SectionPrevImg").IndexOf(itemElem)].backgroundImage.Replace(".png",string.Empty).Replace("_locked",string.Empty) + "_locked.png";
			}
		}
		foreach(Element titleElem in myUI.document.getElementsByClassName("contentTitle")){
			if(titleElem["action"] != null && _enabledScenes.Contains(titleElem["action"].Replace("Scene:",string.Empty))){

			}
			else if (titleElem["action"] != null && titleElem["action"].Contains("Scene:")){

			}
		}
	}




	/// <summary>
	/// Store callback after a purchase. Unlocks the scene named by the item minus LangEN, both in
	/// memory and in PlayerPrefs, sets the success message and loads build index 1.
	/// </summary>
	public void ReloadAfterPurchase(PurchasableItem pi){
		_enabledScenes.Add(pi.name.Replace("LangEN",string.Empty));
		Debug.Log ("Bought " + pi.name.Replace("LangEN",string.Empty));
		PlayerPrefs.SetString(pi.name.Replace("LangEN",string.Empty),"enabled");
		PlayerPrefs.Save ();
		msg = LanguageManager.GetMessage("INN_APP_SUCCESS");
		Application.LoadLevel(1);
	}

	int origTextFontSize = -1;
	int origTitleFontSize = -1;
	/// <summary>
	/// Negative, so the UI sits 0.01 world units against the render area's forward direction.
	/// </summary>
	float refZOffset = -0.01f;
	/// <summary>
	/// Extra factor applied to content text and titles on top of the screen-height scaling.
	/// </summary>
	float fontMultiplyer = 1.2f;

	/// <summary>
	/// Stays -1 until DragSections first counts the divs of class section.
	/// </summary>
	int numberOfSections = -1;
	float scrollTotalTime = 0.5f;
	/// <summary>
	/// Remaining tween time. A negative value means no tween is running, so the scroll handlers
	/// read their start from the current style rather than the last target.
	/// </summary>
	float scrollTime = -1f;
	/// <summary>
	/// Id of the index panel currently open, or empty when none is shown.
	/// </summary>
	string indexShowingID = string.Empty;

	/// <summary>
	/// Reads the original pixel font sizes once, then sets each contentText and contentTitle div to
	/// original * 1.2 * Screen.height / 752 px, with padding of original * 0.4 * Screen.height /
	/// 752 px. For example, 20px text on a 752-pixel-tall screen becomes 24px with 8px padding, and
	/// on a 1504-pixel screen 48px with 16px. The originals must be plain "Npx" values for
	/// int.Parse to succeed.
	/// </summary>
	IEnumerator SetCorrectFontSizes() {

		// Only the first call reads the sizes. Later calls scale from the stored originals, so
		// repeated resizes do not compound.
		if(origTextFontSize == -1){

			foreach(Element aElem in myUI.document.body.getElementsByTagName("div")){
				if(aElem["class"] != null && aElem["class"] == "contentText"){
					origTextFontSize = int.Parse(aElem.style.fontSize.Replace("px",string.Empty));

				}
				if(aElem["class"] != null && aElem["class"] == "contentTitle"){
					origTitleFontSize = int.Parse(aElem.style.fontSize.Replace("px",string.Empty));

				}
			}

		}

		string newFontSizeText = string.Empty + (int)(origTextFontSize * fontMultiplyer * (float)Screen.height/752f) + "px";
		string paddingText = string.Empty + (int)(origTextFontSize * 0.4f * (float)Screen.height/752f) + "px";

		string newFontSizeTitle = string.Empty + (int)(origTitleFontSize * fontMultiplyer * (float)Screen.height/752f) + "px";
		string paddingTitle = string.Empty + (int)(origTitleFontSize * 0.4f * (float)Screen.height/752f) + "px";


		foreach(Element aElem in myUI.document.body.getElementsByTagName("div")){
			if(aElem["class"] != null && aElem["class"] == "contentText"){
				aElem.style.fontSize = newFontSizeText;
				aElem.style.padding = paddingText;

			}
			if(aElem["class"] != null && aElem["class"] == "contentTitle"){
				aElem.style.fontSize = newFontSizeTitle;
				aElem.style.padding = paddingTitle;
				
			}
		}
	
		yield return null;
		yield return null;

		// Most preview images become square from their computed width; a 200px-wide image becomes
		// 200px tall. Two logo ids get height ratios of 0.265 and 0.1685 of the width. Ids
		// containing Scroll instead get a width of 0.555 times their height.
		foreach(Element aElem in myUI.document.body.getElementsByTagName("div")){
			if(aElem["class"] != null && aElem["class"] == "SectionPrevImg"){
				int elementWidth = aElem.style.Computed.PixelWidth;
				if(aElem["id"] != null && aElem["id"] == "ZalreviaLogo"){
					aElem.style.height = (int)(elementWidth*0.265f) + "px";

				}
				else if(aElem["id"] != null && aElem["id"] == "ZalreviaBritLogo"){
					aElem.style.height = (int)(elementWidth*0.1685f) + "px";
				}
				else if(aElem["id"] != null && aElem["id"].Contains("Scroll")){
					aElem.style.width = (int)(aElem.style.Computed.PixelHeight*0.555f) + "px";
				}
				else{
					aElem.style.height = elementWidth + "px";
				}
				// Centres Preview vertically with top = 0.5 - (width / 2) / Screen.height. For
				// example, a 300px element on a 600px screen gets 25%.
				if(aElem["id"] != null && aElem["id"] == "Preview"){
					float top = 0.5f-(elementWidth*0.5f)/Screen.height;
					aElem.style.top = (top*100.0f) + "%";
				}

				
			}
		}

		// Re-clamps the strip and the arrow visibility now that sizes have changed.
		DragSections(0f);

		myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;


		// On the first run only, the UI shrinks by one pixel and lastWidth is reset. The next
		// LateUpdate then restores full size and relays out once.
		if(!forcedTitleCentering){
			myUI.SetDimensions(Screen.width - 1,Screen.height-1);
			lastWidth = -1;
			forcedTitleCentering = true;
		}
	}

	/// <summary>
	/// Starts a store purchase, or shows the failure message when BillerReady has not yet mapped
	/// this scene to an item.
	/// </summary>
	public void BuyItem(string sceneName){
		if(purchasableItems == null || !purchasableItems.ContainsKey(sceneName) || purchasableItems[sceneName] == null){
			msg = LanguageManager.GetMessage("INN_APP_FAILED");
			return;
		}
		Unibiller.initiatePurchase(purchasableItems[sceneName], string.Empty);
	}

	public void ConfigMessageHtml(WorldUI ui){
	
	}

	/// <summary>
	/// Only elements present at this point get handlers; SetIndexesContent wires the index entries
	/// it adds later. Both events are needed because InputClicked acts only on a matching down/up
	/// pair.
	/// </summary>
	void RegisterActionListeners(){

		foreach(Element aElem in myUI.document.body.getElementsByTagName("div")){
			if(aElem["action"] != null){
				aElem.OnMouseDown += InputClickedDown;
				aElem.OnMouseUp += InputClicked;
			}
		}
		foreach(Element aElem in myUI.document.body.getElementsByTagName("img")){
			if(aElem["action"] != null){
				aElem.OnMouseDown += InputClickedDown;
				aElem.OnMouseUp += InputClicked;
			}
		}
	}


	/// <summary>
	/// Makes the one-pixel resize in SetCorrectFontSizes happen once per instance.
	/// </summary>
	bool forcedTitleCentering = false;






	/// <summary>
	/// Each frame: relays out on a size change, shows load progress and wheel-scrolls an open
	/// index. It also quits on Escape and hides or restores the Expand: toggles when orientation
	/// flips. Shift+Ctrl+F toggles fullscreen, and the overlay message ages out.
	/// </summary>
	void LateUpdate(){
		if(lastWidth != Screen.width || lastHeight != Screen.height){

			// Dimensions / fixed scale changed:
			lastWidth = Screen.width;
			lastHeight = Screen.height;

			// The coroutine's layout work happens over the following frames, after the dimensions
			// set below.
			StartCoroutine(SetCorrectFontSizes());
			// Set the dimensions:
			myUI.SetDimensions(Screen.width,Screen.height);
			
			// Set the resolution - how many pixels tall a "%" is.
			myUI.SetResolution(Screen.height/2,Screen.height/2);
			
			// Set the depth resolution - how far apart documents are, in world units.
			myUI.SetDepthResolution(0.05f);
			
			myUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;

			
			// Tell the UI to update the scale:
			myUI.UpdateResolution();
		}

		if(async != null){
			// progress runs from 0 to 1 and is shown as a whole percent, so 0.456 shows as 45%.
			int test = (int)(async.progress*100f);
			string textPercent = test.ToString();
			myUI.document.getElementById("loadPerc").innerHTML = textPercent + "%";
		}

		if(UnityEngine.Input.GetAxis("Mouse ScrollWheel") != 0){
			// The axis value is multiplied by -250, so 0.1 gives -25 pixels and moves the index
			// toward its top.
			ScrollIndex((int)(UnityEngine.Input.GetAxis("Mouse ScrollWheel")*mouseWhellSensitivity));
		}

		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}

		// isVertical makes each orientation change act once. In portrait, the open index and every
		// Expand: toggle are hidden; back in landscape the toggles return but no index is
		// reopened.
		if(Screen.width < Screen.height && !isVertical){
			isVertical = true;

			if(indexShowingID != string.Empty){

				myUI.document.getElementById(indexShowingID).style.display = "none";
				myUI.document.getElementById(indexShowingID + "Hide").style.display = "none";

			}
			foreach(Element aElem in myUI.document.body.getElementsByTagName("div")){
				if(aElem["action"] != null && aElem["action"].Contains("Expand:")){
					aElem.style.display = "none";
				}
			}

		}
		else if(Screen.width >= Screen.height && isVertical){
			isVertical = false;

			foreach(Element aElem in myUI.document.body.getElementsByTagName("div")){
				if(aElem["action"] != null && aElem["action"].Contains("Expand:")){
					aElem.style.display = "inline-block";
				}
			}
		}


		bool left = UnityEngine.Input.GetKey(KeyCode.LeftShift) || UnityEngine.Input.GetKey(KeyCode.RightShift);
		bool right = UnityEngine.Input.GetKey(KeyCode.LeftControl) || UnityEngine.Input.GetKey(KeyCode.RightControl);
		if(UnityEngine.Input.GetKeyDown(KeyCode.F) && left && right){


			Debug.Log("Switching resolution");

			if(!Screen.fullScreen){

				Screen.SetResolution(5000, 5000, true);

			}else{

				Resolution[] resolutions = Screen.resolutions;
				// Leaving fullscreen uses 75% of the last entry in Screen.resolutions, so
				// 1920x1080 gives a 1440x810 window.
				Screen.SetResolution((int) (resolutions[resolutions.Length-1].width*0.75f), (int) (resolutions[resolutions.Length-1].height*0.75f), false);
			}

		}

		if(msg != string.Empty){
			// msgTimer grows only while a message is set, and after three seconds both are reset.
			if((msgTimer += Time.deltaTime) > 3f){
			
				msgTimer = 0f;
				msg = string.Empty;
			}
		}

	}

	/// <summary>
	/// Element that got the pending mouse-down. DragSections and ScrollIndex clear it, so a drag or
	/// scroll never completes as a click.
	/// </summary>
	Element clicked = null;

	public void InputClickedDown(UIEvent myEvent)
	{

		// Keeps the first pressed element, so a second press before release does not replace it.
		if(clicked != null){return;}

		clicked = myEvent.target;

	}
	float mouseWhellSensitivity = -250f;
	/// <summary>
	/// Acts on a release over the element that got the mouse-down, choosing by its action
	/// attribute. Scene: opens an unlocked scene or starts a purchase, and SceneStep:N:step opens a
	/// lesson at a given step. ScrollLeft and ScrollRight tween the strip by one 32% section, and
	/// Expand: and Hide: show or hide an index panel.
	/// </summary>
	public void InputClicked(UIEvent myEvent)
	{

		if(clicked == null || clicked != myEvent.target){return;}

		clicked = null;


		string action = myEvent.target["action"];

		Debug.Log(action);

		if(action == "closeApplication") {
			Application.Quit();
		}

		if(action.StartsWith("Scene:")) {
			if(loadingHtmls.Length > GlobalSettings.languageIndex){
				if(_enabledScenes.Contains(myEvent.target["action"].Replace("Scene:",string.Empty))){
					myUI.document.body.innerHTML = loadingHtmls[GlobalSettings.languageIndex].text;
					StartCoroutine(AsyncLoadingLevel(myEvent.target["action"].Replace("Scene:",string.Empty)));
				}
				else{

					BuyItem(myEvent.target["action"].Replace("Scene:",string.Empty));
					return;
				}
			}
			else{
				if(_enabledScenes.Contains(myEvent.target["action"].Replace("Scene:",string.Empty))){
					Application.LoadLevel(myEvent.target["action"].Replace("Scene:",string.Empty));
				}
				else{
					BuyItem(myEvent.target["action"].Replace("Scene:",string.Empty));
					return;
				}
			}
		}

		// N comes from SetIndexesContent as panel index + 2. Panel 0 therefore gives N=2, and the
		// scene is read from the first child of Plus1's parent.
		if(action.StartsWith("SceneStep:")){
			string[] stepScene = action.Replace("SceneStep:",string.Empty).Split(new char[]{':'});
			Debug.Log(myUI.document.body.getElementByAttribute("id","Plus" + (int.Parse(stepScene[0])-1)).parentNode.firstChild["action"].Replace("Scene:",string.Empty));
			if(_enabledScenes.Contains(myUI.document.body.getElementByAttribute("id","Plus" + (int.Parse(stepScene[0])-1)).parentNode.firstChild["action"].Replace("Scene:",string.Empty))){
				GameObject tempAuxObj = new GameObject("SceneInitialStepSelector");
				int plusIndex = int.Parse(stepScene[0])-1;
				Element plusElem = myUI.document.getElementById("Plus" + plusIndex);
				string sceneName = plusElem.parentNode.firstChild["action"].Replace("Scene:",string.Empty);
				StartSceneAtParticularStep script = tempAuxObj.AddComponent<StartSceneAtParticularStep>();
				script.stepName = stepScene[1];
				script.scene = sceneName;
				// DontDestroyOnLoad keeps the helper object alive through the load started below.
				DontDestroyOnLoad(tempAuxObj);

				myUI.document.body.innerHTML = loadingHtmls[GlobalSettings.languageIndex].text;
				StartCoroutine(AsyncLoadingLevel(sceneName));
			}
			else{
				BuyItem(myUI.document.body.getElementByAttribute("id","Plus" + (int.Parse(stepScene[0])-1)).parentNode.firstChild["action"].Replace("Scene:",string.Empty));
			}
		}

		if(action == "ScrollLeft") {
			StopCoroutine("TweenScroll");

			// While a tween runs, the previous target is used as the start, so quick repeated
			// clicks step on from where the strip will end.
			if(scrollTime < 0){
				scrollStartPos = float.Parse(sections.style.left.Replace("%",string.Empty));
			}
			else{
				scrollStartPos = scrollTarget;
			}

			// Steps to the next multiple of 32 toward zero. From -70, floor(-69/32) = -3 gives a
			// target of -64. The +1 makes an exact -64 move on to -32. The result is capped at 0.
			int sectionIndex = Mathf.FloorToInt((scrollStartPos+1)/32);
			scrollTarget = 32*(sectionIndex+1);

			if(scrollTarget > 0){
				scrollTarget = 0;
			}

			// The tween itself always starts from the displayed position, even when the target was
			// computed from the previous target.
			scrollStartPos = float.Parse(sections.style.left.Replace("%",string.Empty));
			scrollTime = scrollTotalTime;
			StartCoroutine("TweenScroll");
		}

		if(action == "ScrollRight") {
			float minScroll = 0f;
			if(numberOfSections > 3){
				// Each section spans 32%, so with 5 sections the offset can go down to 100 - 160 =
				// -60%.
				minScroll = 100 - 32*numberOfSections;
			}
			
			StopCoroutine("TweenScroll");
			
			if(scrollTime < 0){
				scrollStartPos = float.Parse(sections.style.left.Replace("%",string.Empty));
			}
			else{
				scrollStartPos = scrollTarget;
			}
			
			// Next multiple of 32 away from zero. From -10, ceil(-11/32) = 0 gives a target of
			// -32, which is then clamped to minScroll.
			int sectionIndex = Mathf.CeilToInt((scrollStartPos-1)/32);
			scrollTarget = 32*(sectionIndex-1);

			if(scrollTarget < minScroll){
				scrollTarget = minScroll;
			}
			
			scrollStartPos = float.Parse(sections.style.left.Replace("%",string.Empty));
			scrollTime = scrollTotalTime;
			StartCoroutine("TweenScroll");
		}

		if(action.StartsWith("Expand:")) {
			if(indexShowingID != string.Empty){
				
				myUI.document.getElementById(indexShowingID).style.display = "none";
				myUI.document.getElementById(indexShowingID + "Hide").style.display = "none";
				
			}

			// Closes any other open panel first, then shows panel X and its XHide element and
			// resets its scroll to the top.
			string indexID = action.Replace("Expand:",string.Empty);
			myUI.document.getElementById(indexID).style.display = "inline-block";
			myUI.document.getElementById(indexID + "Hide").style.display = "inline-block";

			myUI.document.getElementById (indexID + "Scrollable").scrollTo(0,0);
			
			indexShowingID = indexID;
			StartCoroutine(SetCorrectFontSizes());
		}

		if(action.StartsWith("Hide:")) {
			string hideID = action.Replace("Hide:",string.Empty);
			myUI.document.getElementById(hideID).style.display = "none";
			myUI.document.getElementById(hideID + "Hide").style.display = "none";



			indexShowingID = string.Empty;
			StartCoroutine(SetCorrectFontSizes());
		}
	}


	Element sections;
	Element background;
	Element scrollLeft;
	Element scrollRight;

	/// <summary>
	/// Moves the strip by a pixel amount converted to a percent of screen width, clamped between
	/// minScroll and 0. For example, 192px on a 1920px-wide screen moves 10%. The background moves
	/// half as far, and the arrows show only when there is room to move that way.
	/// </summary>
	public void DragSections(float amount){

		if(sections == null){
			sections = myUI.document.getElementById("sections");
			background = myUI.document.getElementById("background");

			scrollLeft = myUI.document.getElementById("ScrollLeft");
			scrollRight = myUI.document.getElementById("ScrollRight");

			numberOfSections = 0;
			foreach(Element aElem in myUI.document.body.getElementsByTagName("div")){
				if(aElem["class"] != null && aElem["class"] == "section"){
					numberOfSections ++;
				}
			}
		}

		// Any call cancels the pending click.
		clicked = null;


		float movingPercentage = ((amount*100));
		movingPercentage /= Screen.width;
		float actualScroll = float.Parse(sections.style.left.Replace("%",string.Empty));

		float minScroll = 0f;
		if(numberOfSections > 3){
			minScroll = 100 - 32*numberOfSections;
		}

		float newScroll = actualScroll + movingPercentage;
		if(newScroll > 0){
			newScroll = 0;
		}
		else if(newScroll <  minScroll){
			newScroll = minScroll;
		}

		sections.style.left = newScroll + "%";
		background.style.left = (newScroll*0.5f) + "%";

		if(newScroll >= 0){
			scrollLeft.style.display = "none";
		}
		else{
			scrollLeft.style.display = "block";
		}

		if(newScroll > minScroll){
			scrollRight.style.display = "block";
		}
		else{
			scrollRight.style.display = "none";
		}
		// Zero-amount calls come from SetCorrectFontSizes and TweenScroll. Skipping the rescale
		// for them keeps SetCorrectFontSizes from restarting itself endlessly.
		if(amount != 0){
			StartCoroutine(SetCorrectFontSizes());
		}
	}

	/// <summary>
	/// Scrolls the open index by amount pixels. The top is clamped at 0 and the bottom at content
	/// height minus a visible height of 0.7 * 0.85 of the screen. At 1000px tall the visible height
	/// is 595, so a 2000px list stops at 1405. Content shorter than the visible height stays at the
	/// top.
	/// </summary>
	public void ScrollIndex(int amount){
		if(indexShowingID != string.Empty){
			clicked = null;
			Element scrollable = myUI.document.getElementById(indexShowingID + "Scrollable");
			float height = Screen.height*0.7f;
			height *= 0.85f;
			if(scrollable.style.Computed.ContentHeight<height){
				scrollable.scrollTo(0,0);
				return;
			}
			if(scrollable.style.Computed.ScrollTop + amount < 0){
				scrollable.scrollTo(0,0);
			}
			else if (scrollable.style.Computed.ScrollTop + amount > scrollable.style.Computed.ContentHeight - height){
				scrollable.scrollTo(0,scrollable.style.Computed.ContentHeight-((int)height));
			}
			else{
				scrollable.scrollBy(0,amount);
			}
		}
	}





	float scrollStartPos;
	float scrollTarget;
	
	/// <summary>
	/// Eases the strip from scrollStartPos to scrollTarget over scrollTotalTime on a half-sine
	/// curve: 0 at the start, 0.5 halfway, 1 at the end. It then snaps exactly to the target, sets
	/// scrollTime to -1 and refreshes the arrows through DragSections(0).
	/// </summary>
	IEnumerator TweenScroll(){

		if(sections == null){
			DragSections(0);
		}


		while(scrollTime > 0){
			scrollTime -= Time.deltaTime;


			if(scrollTime > 0){
				// Smooth step:
				float tweenPerc = 1f - (scrollTime / scrollTotalTime);
				tweenPerc = (Mathf.Sin((Mathf.PI * tweenPerc) - (Mathf.PI/2.0f)) + 1.0f) * 0.5f;

				float scroll = scrollStartPos + ((scrollTarget - scrollStartPos)*tweenPerc);
				sections.style.left = scroll + "%";
				background.style.left = (scroll*0.5f) + "%";

			}else{

				sections.style.left = scrollTarget + "%";
				background.style.left = (scrollTarget*0.5f) + "%";
				scrollTime = -1;
				DragSections(0);
			}

			yield return null;
		}
	}

	IEnumerator SetScrollTimeBack(){
		yield return new WaitForSeconds(2.0f);

		scrollTotalTime = 0.5f;
	}

	/// <summary>
	/// For each lesson entry, parses its headers in a temporary WorldUI and builds an index of
	/// numbered lessons (1., 2.), parts (2.1., 2.2.) and clickable steps with action
	/// SceneStep:(i+2):stepId. The result replaces ContentIndex{i}, so each entry needs that
	/// element.
	/// </summary>
	IEnumerator SetIndexesContent(){







		yield return null;

		for (int html = 0; html < lessonHeadersForIndexes.Count; html++) {

			WorldUI tmp = new WorldUI("TempIndexReader",0,0);
			tmp.document.body.innerHTML = lessonHeadersForIndexes[html].headers[GlobalSettings.languageIndex].text;
			yield return null;
			


			System.Text.StringBuilder index = new System.Text.StringBuilder();
			index.Append("<div id='Index" + html + "Scrollable' style='line-height:1.6;'>");
			index.Append("<div class='contentTitle' style='left:10px; top:10px;'>" + LanguageManager.GetMessage("INDEX_HEADER") + "</div>");

			int lessonIndex = 1;
			int partIndex = 1;
			foreach(Element aElem in tmp.document.body.getElementsByTagName("div")){

				if(aElem["class"] != null && aElem["class"] == "lessonHeader"){
					index.Append("<center><div style='border:solid; border-bottom:1px; border-color:#C0C6DF; padding-top:10px; width:92%;'></div></center>");
					string lessonIndexShow = "<span style='font-size:0.7em;'>" + lessonIndex + ". </span>";
					string name = "<div>" + lessonIndexShow + aElem.innerHTML.Replace("<div>",string.Empty).Replace("</div>",string.Empty) + "</div>";
					index.Append("<div class=\"indexLesson\" id=\"" + aElem["id"] + "\">" + name + "</div>");
					lessonIndex ++;
					// Part numbering restarts at each lesson. Parts show lessonIndex-1 because
					// lessonIndex has already advanced.
					partIndex = 1;
				}


				if(aElem["class"] != null && aElem["class"] == "lessonPartStepCombinedTop"){
					string partIndexShow = "<span style='font-size:0.7em;'>" + (lessonIndex-1) + "." + partIndex + ". </span>";
					index.Append("<div class=\"indexPart\" id=\"" + aElem["id"] + "\">" + partIndexShow + aElem.innerHTML + "</div>");
					partIndex ++;
				}

				if(aElem["class"] != null && aElem["class"] == "lessonStepHeader"){
					index.Append("<div class='indexStep' action='SceneStep:" + (html+2) + ":" + aElem["id"] + "' id='" + aElem["id"] + "'>" + aElem.innerHTML + "</div>");
				}
			}

			index.Append("</div>");
			Destroy(tmp.gameObject);





			myUI.document.getElementById("ContentIndex" + html).innerHTML = index.ToString();
			yield return null;

			// Step entries are direct children of the scrollable div, so only they get handlers
			// here.
			foreach(Element aElem in myUI.document.getElementById("Index" + html + "Scrollable").childNodes){ 
				if(aElem["action"] != null && aElem["action"] != string.Empty){
					aElem.OnMouseDown += InputClickedDown;
					aElem.OnMouseUp += InputClicked;
				}
			}
		}
	}

	public List<string> enabledScenes;
	/// <summary>
	/// Static, so unlocks stay shared across instances of this class.
	/// </summary>
	public static List<string> _enabledScenes;
	
	/// <summary>
	/// Filled in Start, in the same order as the SectionPrevImg elements.
	/// </summary>
	public static List<PowerUI.Css.ElementStyle> oldStyles;

	/// <summary>
	/// Maps scene names to store items. BillerReady fills it, and until then BuyItem treats every
	/// scene as a failure.
	/// </summary>
	static Dictionary<string,PurchasableItem> purchasableItems;



	/// <summary>
	/// Waits two frames so the loading page can render, scales the loadPerc font as other text is
	/// scaled, then starts the async load whose progress LateUpdate displays.
	/// </summary>
	IEnumerator AsyncLoadingLevel(string level){
		
		//Wait a frame to render the loading message:
		yield return null;
		yield return null;

		int fontSize = int.Parse(myUI.document.getElementById("loadPerc").style.fontSize.Replace("px",string.Empty));
		string newFontSizeText = string.Empty + (int)(fontSize * fontMultiplyer * (float)Screen.height/752f) + "px";
		myUI.document.getElementById("loadPerc").style.fontSize = newFontSizeText;

		async = Application.LoadLevelAsync(level);
		yield return async;

	}

	/// <summary>
	/// Same steps as the string overload, for a build index.
	/// </summary>
	IEnumerator AsyncLoadingLevel(int level){
		
		//Wait a frame to render the loading message:
		yield return null;
		yield return null;

		int fontSize = int.Parse(myUI.document.getElementById("loadPerc").style.fontSize.Replace("px",string.Empty));
		string newFontSizeText = string.Empty + (int)(fontSize * fontMultiplyer * (float)Screen.height/752f) + "px";
		myUI.document.getElementById("loadPerc").style.fontSize = newFontSizeText;

		async = Application.LoadLevelAsync(level);
		yield return async;
		
	}

	bool isVertical = false;

	/// <summary>
	/// OnGUI draws any non-empty text as a full-screen box.
	/// </summary>
	string msg = string.Empty;
	float msgTimer = 0;

	void OnGUI(){
		if(msg != string.Empty){
			GUI.Box(new Rect(0,0,Screen.width,Screen.height),msg);
		}
	}
}
