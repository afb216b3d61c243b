/*
 * Drives a PowerUI WorldUI panel placed just in front of a right-side render area, swapping its
 * body between a controls menu and an optional lesson-specific page. Start sizes the panel from
 * the area's screen rect and builds the menu. LateUpdate keeps the two menu button textures in
 * step, resizes the panel when that rect changes, forwards scroll-wheel input and counts down a
 * timer that hides the menu after inactivity. SetHtmlContent is the only place the body is
 * replaced, and it attaches mouse handlers to elements carrying an "action" attribute. Those
 * actions go to ExecuteUniqueAction, which handles toggles, language, resolution and info panels
 * itself and passes any other name to UniqueLessonManager. The fields showingControls,
 * specificHtml and sendInitActions together decide which page is shown and whether
 * "callActionOnInit" actions fire.
 */
using UnityEngine;
using System.Collections;
using PowerUI;

public class RightSideHtmlsManager : MonoBehaviour
{
	#region References
	private UIPlaceHTMLRendererArea rendererArea;
	private TopHtmlPlacer topArea;
	private UniqueLessonManager lessonManager;
	private SideHtmlContentManager contentManager;
	private WorldUI sideUI = null;
    #endregion

    #region Html Renderer variables
    /// <summary>
    /// Panel size in UI pixels, recomputed by Start and ResizeContent; the formula makes it equal
    /// to the render rect's size in screen pixels.
    /// </summary>
    int width = 800;
	int height = 500;
	/// <summary>
	/// Floored render rect size recorded by ResizeContent; Start never sets these, so the -1 values
	/// make the first LateUpdate schedule a resize.
	/// </summary>
	int lastResWidth = -1;
	int lastResHeight = -1;
	int pixelDensity = 800;
	/// <summary>
	/// Negative, so scrolling the wheel up (positive axis) scrolls toward the top, for example 0.1
	/// * -250 = -25 pixels.
	/// </summary>
	float mouseWhellSensitivity = -250.0f;
	float refZOffset = -0.05f;
	/// <summary>
	/// Action of the element last pressed; InputClickedUp runs an action only if the release
	/// matches it, and DragPageVertically clears it.
	/// </summary>
	string actionOnClickDown = string.Empty;
	#endregion

	#region Html Contents
	public TextAsset[] controlsHtmls;
	public TextAsset[] goProMessage;
	public TextAsset[] registerInfoHtmls;
	public TextAsset[] infoMessage;
	private TextAsset specificHtml = null;
	/// <summary>
	/// True while the controls menu is displayed and false while the specific page is displayed; it
	/// also picks which page FontChangedSize rebuilds.
	/// </summary>
	private bool showingControls = false;
	/// <summary>
	/// When true, the next SetHtmlContent runs the actions of divs marked "callActionOnInit" and
	/// then clears the flag.
	/// </summary>
	private bool sendInitActions = false;
	private bool initialized = false;
	#endregion

	#region Modes
	private ModeManager modeManager;
	private MessageHtmlHelper messager;
	#endregion

	#region Show Specific/General Button Fields
	private UITexture showSpecificButton;
	private UITexture showConfigButton;
	public Texture2D activeConfigTexture;
	public Texture2D activeSpecificTexture;
	public Texture inactiveConfigTexture;
	public Texture inactiveSpecificTexture;
	#endregion

	#region Toggle Fields
	string toggleOffImgPath = "ExtraHtml/images/controlInactive.png";
	string toggleOnImgPath = "ExtraHtml/images/controlActive.png";
	#endregion

	#region Full Screen Html Renderer
	RightSideFullScreenHelper fullScreenHelper;
	public GUISkin keyInfoEditorSkin;
	public Font[] keyInfoEditorFonts;
	#endregion

	#region Automatic Hide Menus
	/// <summary>
	/// Seconds left before the menu auto-hides; -1 means the countdown is idle.
	/// </summary>
	float timeTillClose = -1.0f;
	float totalTimeTillClose = 5.0f;
	#endregion

	#region Resolution Choices
	/// <summary>
	/// Paired by index with screenHeights; "SetResolutionIndex:n" selects entry n-1, and n = 0
	/// stands for the current resolution.
	/// </summary>
	private int[] screenWidths = new int[] { 800, 1024, 1280, 1360, 1440, 1680, 1920 };
	private int[] screenHeights = new int[]   { 600,  768,  800,  768,  900, 1050, 1080 };
	#endregion

    #region Initialization

    void Start()
    {
		// ShowSpecificContent can call Start before Unity does, so this guard keeps setup from
		// running twice.
		if (initialized)
			return;

		initialized = true;
		rendererArea = ReferenceManager.GetReference ("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea>();
		topArea = ReferenceManager.GetReference ("TopHtmlArea").GetComponent<TopHtmlPlacer> ();

		lessonManager = UniqueLessonManager.Instance;
		this.modeManager = ModeManager.Instance;
		this.messager = HtmlManager.Instance.gameObject.GetComponent<MessageHtmlHelper> ();
		this.contentManager = HtmlManager.Instance.gameObject.GetComponent<SideHtmlContentManager> ();
		showSpecificButton = ReferenceManager.GetReference("MenuSpecificControlBtn").GetComponent<UITexture>();
		showConfigButton = ReferenceManager.GetReference("MenuConfigBtn").GetComponent<UITexture>();

		sideUI = new WorldUI("RightContent",0,0);
		sideUI.Layer = LayerMask.NameToLayer("2D GUI");
		sideUI.SetOrigin(1f,1f);
		// Half the screen height in pixels per unit, so a render rect maps one-to-one onto UI
		// pixels below.
		pixelDensity = (int)(Screen.height/2);
		sideUI.transform.parent = this.transform ;

		Rect rect = rendererArea.GetScreenRenderRect();
		// cameraWidth / Screen.width * pixelDensity cancels to about 1. For example, at 1920x1080
		// a 400x600 rect gives width 400 and height 600.
		float cameraWidth = Screen.width/(Screen.height * 0.5f);
		int newWidth = (int)(rect.width * cameraWidth / (Screen.width) * pixelDensity);
		int newHeight = (int)(rect.height * 2 / (Screen.height) * pixelDensity);
		width = newWidth;
		height = newHeight;

		sideUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;
		sideUI.SetDimensions (width, height);
		sideUI.SetResolution (pixelDensity, pixelDensity);
		sideUI.SetDepthResolution (0.0001f);
		sideUI.TextFilterMode = FilterMode.Point;

		// Needs sideUI to exist. On this first call sendInitActions is still false, so no init
		// actions fire yet.
		SetContentAsMenu ();

		fullScreenHelper = this.gameObject.AddComponent<RightSideFullScreenHelper>();
		fullScreenHelper.Initialize(keyInfoEditorSkin, keyInfoEditorFonts);
		// A stored value of 1 shows the registration request two seconds after each start, and
		// this code leaves it at 1. A larger value is only decremented, so a value of 3 shows the
		// request on the third start.
		if(PlayerPrefs.HasKey("askInfoKey") )
		{
			if(PlayerPrefs.GetInt("askInfoKey") == 1)
				StartCoroutine("ShowInformationRequest");
			else if(PlayerPrefs.GetInt("askInfoKey") > 1)
			{
				PlayerPrefs.SetInt("askInfoKey", PlayerPrefs.GetInt("askInfoKey") - 1);
				PlayerPrefs.Save();
			}
		}
    }

    void LateUpdate()
    {
		if (sideUI == null)
			return;

		// Check if the "Specific Controls" should be shown or not (aka: the html has an external reference to this class and has an html to show)
		if(specificHtml == null)
		{
			// With no specific page, the specific button is hidden and the config button is drawn
			// as active.
			if(showSpecificButton.gameObject.activeInHierarchy)
			{
				showSpecificButton.gameObject.SetActive(false);
				showConfigButton.mainTexture = activeConfigTexture;
			}
		}
		else
		{
			if(!showSpecificButton.gameObject.activeInHierarchy)
				showSpecificButton.gameObject.SetActive(true);

			if(showingControls)
			{
				showSpecificButton.mainTexture = inactiveSpecificTexture;
				showConfigButton.mainTexture = activeConfigTexture;
			}
			else
			{
				showSpecificButton.mainTexture = activeSpecificTexture;
				showConfigButton.mainTexture = inactiveConfigTexture;
			}
		}

		// Check if the screen has been resized.
		Rect rect = rendererArea.GetScreenRenderRect();

		// A rect size change schedules an immediate resize and another one three frames later. The
		// later one re-measures and only rebuilds if the size moved again.
		if(Mathf.FloorToInt(rect.width) != lastResWidth || Mathf.FloorToInt(rect.height) != lastResHeight)
		{
			StartCoroutine(ResizeContent(0, false));
			StartCoroutine(ResizeContent(3, false));

			//Update the closing counter too
			if(showingControls && timeTillClose > 0)
				timeTillClose = totalTimeTillClose;
		}

		// Check for scroll wheel movement
		if(UnityEngine.Input.GetAxis("Mouse ScrollWheel") != 0.0f && rect.Contains(UnityEngine.Input.mousePosition))
			DragPageVertically((int)(UnityEngine.Input.GetAxis("Mouse ScrollWheel") * mouseWhellSensitivity));

		// Control the timer to close it
		if(rendererArea.GetHtmlShowingPercentage() > 0.1f && showingControls && timeTillClose == -1.0f)
			timeTillClose = totalTimeTillClose;
		// The countdown resets to idle if the specific page replaced the menu or the panel slid
		// mostly away.
		if(timeTillClose >= 0.0f)
		{
			if(!showingControls)
				timeTillClose = -1.0f;
			else if(rendererArea.GetHtmlShowingPercentage() <= 0.1f)
				timeTillClose = -1.0f;
			else
			{
				timeTillClose -= Time.deltaTime;
				if(timeTillClose <= 0.0f)
				{
					// Hiding is skipped while either the drag handle or the area is pressed. The
					// timer still resets to -1, so the next frame restarts a full countdown if the
					// panel is still shown.
					if(!ReferenceManager.GetReference("RightDragHandle").GetComponent<LockCameraWhenDragged>().IsPressed()
					   && !ReferenceManager.GetReference("RightHtmlRenderArea").GetComponent<LockCameraWhenDragged>().IsPressed())
						rendererArea.HideHtml();
					timeTillClose = -1.0f;
				}
			}
		}
    }
    #endregion

    #region Html Drags and Scrolling
    /// <summary>
    /// Scrolls the content by amount pixels, clamped to [0, ContentHeight - height + 1.2 * top area
    /// height]. For example, content 1500, height 600 and a 100px top area allow at most 1020.
    /// </summary>
    public void DragPageVertically(int amount)
    {
		if(showingControls)
			timeTillClose = totalTimeTillClose;
		// Dragging cancels any pending button press so releasing does not fire its action.
		actionOnClickDown = string.Empty;
     
		float topAreaPercentage = topArea.GetScreenRenderRect().height / Screen.height;

		Element theContent = sideUI.document.getElementById("theContent");
		//Kill the case when the text won't show for short text
		if(theContent.style.Computed.ContentHeight < height - (int)(topAreaPercentage * Screen.height * 1.2f))
		{
			theContent.scrollTo(0, 0);
			return;
		}

		if(theContent.style.Computed.ScrollTop + amount < 0)
			theContent.scrollTo(0,0);
		else if(theContent.style.Computed.ScrollTop + amount > theContent.style.Computed.ContentHeight - height + (int)(topAreaPercentage * Screen.height * 1.2f))
			theContent.scrollTo(0, theContent.style.Computed.ContentHeight - height + (int)(topAreaPercentage * Screen.height * 1.2f));
		else
			theContent.scrollBy(0, amount);

    }

	/// <summary>
	/// Returns true when the content fits without scrolling or has reached the same lower limit
	/// DragPageVertically clamps to.
	/// </summary>
	public bool IsTextScrollEnded()
	{
		if(topArea == null)
			return false;

		float topAreaPercentage = topArea.GetScreenRenderRect().height / Screen.height;
		Element theContent = sideUI.document.getElementById("theContent");

		if(sideUI == null)
			return false;

		// No need to scroll
		if(theContent.style.Computed.ContentHeight < height - (int)(topAreaPercentage * Screen.height * 1.2f))
			return true;

		if(theContent.style.Computed.ScrollTop >= theContent.style.Computed.ContentHeight - height + (int)(topAreaPercentage * Screen.height * 1.2f))
			return true;
		else
			return false;
	}
    #endregion

    #region Layout and Pixel Math
    /// <summary>
    /// Waits the given number of frames, recomputes the size with Start's formula and records the
    /// rect size so LateUpdate stops retriggering. It rebuilds only on a change or when forced.
    /// </summary>
    IEnumerator ResizeContent(int framesToWait, bool forcedResize)
    {
		int i = 0;
		while(i < framesToWait)
		{ 
			yield return null;
			i++;
		}

		// Calculate new resolution
		Rect rect = rendererArea.GetScreenRenderRect();
		float cameraWidth = Screen.width/(Screen.height * 0.5f);
		int newWidth = (int)(rect.width * cameraWidth / (Screen.width) * pixelDensity);
		int newHeight = (int)(rect.height * 2 / (Screen.height) * pixelDensity);
		lastResWidth = Mathf.FloorToInt(rect.width);
		lastResHeight = Mathf.FloorToInt(rect.height);

		if(newWidth != width || newHeight != height || forcedResize)
		{
			pixelDensity = (int)(Screen.height/2);
			sideUI.SetResolution (pixelDensity, pixelDensity);
			width = newWidth;
			height = newHeight;

			// A forced resize leaves width one pixel short. The ResizeContent(1, false) scheduled
			// alongside it then sees a mismatch and applies the true width, so the panel is
			// rebuilt twice. For example, 400 becomes 399 and then 400 again a frame later.
			if(forcedResize)
			{
				sideUI.SetDimensions (width - 1, height);
				width -= 1;
			}
			else
				sideUI.SetDimensions (width, height);

			sideUI.UpdateResolution();
			sideUI.transform.position = rendererArea.gameObject.transform.position + rendererArea.gameObject.transform.forward * refZOffset;
		}
    }
    #endregion

    #region HTML ContentManagement
    /// <summary>
    /// Stores the page without showing it, unless it is cleared to null while the specific page is
    /// up, in which case the menu comes back.
    /// </summary>
    public void SetSpecificHtml(TextAsset html)
    {
		this.sendInitActions = false;
		this.specificHtml = html;

		if(!showingControls && specificHtml == null)
			SetContentAsMenu();
    }

    /// <summary>
    /// The menu is rebuilt only when it is not already shown. Arming sendInitActions after the
    /// build makes init actions fire on the next SetHtmlContent, such as the specific page's, and
    /// not on this one.
    /// </summary>
    public void SetContentAsMenu()
    {
		if(!showingControls)
		{
			showingControls = true;
			SetHtmlContent(controlsHtmls[GlobalSettings.languageIndex]);
		}
		sendInitActions = true;
    }

	/// <summary>
	/// Switches only from the menu to an existing specific page, then notifies the lesson manager;
	/// SendMessage raises no error if nothing handles it.
	/// </summary>
	public void SetContentAsSpecific()
	{
		if(specificHtml == null || !showingControls)
			return;

		showingControls = false;
		SetHtmlContent(specificHtml);
		lessonManager.SendMessage("CustomHTMLIsAboutToBeShown", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Shows the given page and slides the panel in. With null while the specific page is up, it
	/// returns to the menu and hides the panel.
	/// </summary>
	public void ShowSpecificContent(TextAsset html)
	{
		if(!initialized)
			Start();

		specificHtml = html;
		if(html != null)
		{
			showingControls = false;
			SetHtmlContent(specificHtml);
			rendererArea.ShowHtml(0.25f);
		}
		else if(showingControls == false)
		{
			SetContentAsMenu();
			rendererArea.HideHtml();
		}
	}

    void SetHtmlContent(TextAsset html)
    {
		// The whole body is reloaded from the asset text each time, so every handler, slider and
		// font size below is set up again from the original page.
		sideUI.document.body.innerHTML = html.text;
		foreach(Element element in sideUI.document.body.getElementsByTagName("input"))
		{
			if(element["action"] != null && element["action"] != string.Empty)
			{
				element.OnMouseDown += InputClickedDown;
				element.OnMouseUp += InputClickedUp;
			}
		}
		foreach(Element element in sideUI.document.body.getElementsByTagName("td"))
		{
			if(element["action"] != null && element["action"] != string.Empty)
			{
				element.OnMouseDown += InputClickedDown;
				element.OnMouseUp += InputClickedUp;
			}
		}
		foreach(Element element in sideUI.document.body.getElementsByTagName("div"))
		{
			if(element["action"] != null && element["action"] != string.Empty)
			{
				element.OnMouseDown += InputClickedDown;
				element.OnMouseUp += InputClickedUp;
				// A type containing "callActionOnInit" runs the action once, and
				// "callActionOnInit:2" runs it a second time.
				if(sendInitActions && element["type"] != null && element["type"].Contains("callActionOnInit"))
				{
					lessonManager.ExecuteUniqueAction(element["action"]);
					if(element["type"].Contains("callActionOnInit:2"))
						lessonManager.ExecuteUniqueAction(element["action"]);
				}
			}

			if(element["type"] != null && element["type"] == "slider")
			{
				element.OnMouseDown += SliderDown;
				element.OnMouseUp += SliderUp;
				element.OnMouseMove += SliderChange;
				// The start value is parsed with the invariant culture, so "0.5" works in every
				// locale. InitSlider applies it three frames later.
				if(element["start"] != null && element["start"] != string.Empty)
					StartCoroutine(InitSlider(element.id, float.Parse(element["start"], System.Globalization.CultureInfo.InvariantCulture)));
				else
					StartCoroutine(InitSlider(element.id, 0.0f));
			}

			// Only divs with an inline font-size are scaled. Because the page text is reloaded
			// each time, scaling never compounds: with a base of 1.2, "20px" becomes 24px and
			// "1.5em" becomes 1.8em.
			if(element.style.fontSize == null)
				continue;

			if(element.style.fontSize.Contains("px"))
			{
				int size = int.Parse(element.style.fontSize.Replace("px", string.Empty));
				size = (int)(size * contentManager.GetFontSizeBase());
				element.style.fontSize = size + "px";
			}
			else if(element.style.fontSize.Contains("em"))
			{
				float size = float.Parse(element.style.fontSize.Replace("em", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
				size *= contentManager.GetFontSizeBase();
				element.style.fontSize = size.ToString(System.Globalization.CultureInfo.InvariantCulture) + "em";
			}
		}

		// If the controls are being displayed, check for the info on toggles
		if(showingControls)
		{
			Element zoomToggle = sideUI.document.getElementById("ToggleZoomImg");
			Element navToggle = sideUI.document.getElementById("ToggleNavImg");
			Element laserToggle = sideUI.document.getElementById("ToggleLaserImg");
			Element proHeaderFold = sideUI.document.getElementById("GoProToolsTitle");
			Element proContentFold = sideUI.document.getElementById("GoProTools");
			Element registerInfo = sideUI.document.getElementById("registerInfo");
			Element languageSelector = sideUI.document.getElementById("LanguageSelector");

			// Toggle value setup
			if(modeManager.UserWantsZoom())
				zoomToggle["src"] = toggleOnImgPath;
			else
				zoomToggle["src"] = toggleOffImgPath;
			if(modeManager.UserWantsController())
				navToggle["src"] = toggleOnImgPath;
			else
				navToggle["src"] = toggleOffImgPath;
			if(modeManager.UserWantsLaser())
				laserToggle["src"] = toggleOnImgPath;
			else
				laserToggle["src"] = toggleOffImgPath;

			if(GlobalSettings.allowInAppPurchaseMessage)
			{
				proHeaderFold.style.display = "block";
				proContentFold.style.display = "block";
			}
			else
			{
				proHeaderFold.style.display = "none";
				proContentFold.style.display = "none";
			}

			// With more than one supported language, each "SetLanguage:n" div is shown only if n
			// is in supportedLanguages.
			if(GlobalSettings.supportedLanguages.Length > 1)
			{
				languageSelector.style.display = "block";
				foreach(Element element in languageSelector.getElementsByTagName("div"))
				{
					if(element["action"] != null && element["action"].Contains("SetLanguage:"))
					{
						int lang = int.Parse(element["action"].Replace("SetLanguage:", string.Empty));
						bool match = false;
						foreach(int i in GlobalSettings.supportedLanguages)
						{
							if(i == lang)
							{
								match = true;
								break;
							}
						}

						if(match)
							element.style.display = "block";
						else
							element.style.display = "none";
					}
				}
			}

			if(GlobalSettings.checkSecurity)
				registerInfo.style.display = "block";
			else
				registerInfo.style.display = "none";

			// Desktop players only. The ResolutionChoices content acts as a template that is
			// repeated once for each preset the largest reported resolution can hold.
			if(Application.platform == RuntimePlatform.WindowsPlayer ||
			   Application.platform == RuntimePlatform.OSXPlayer)
			{
				sideUI.document.getElementById("ResolutionPicker").style.display = "block";

				if(!Screen.fullScreen)
					sideUI.document.getElementById("ToggleFullscreen")["src"] = toggleOffImgPath;

				// Process the resolution choices list
				Element resoutionsChoices = sideUI.document.getElementById("ResolutionChoices");
				string rawData = resoutionsChoices.innerHTML;
				string parsedData = string.Empty;
				int maxWidth = Screen.resolutions[Screen.resolutions.Length - 1].width;
				int maxHeight = Screen.resolutions[Screen.resolutions.Length - 1].height;

				bool fitsAtLeastOnce = false;
				for(int i = 0; i < 7; ++i)
				{
					if(screenWidths[i] <= maxWidth && screenHeights[i] <= maxHeight)
					{
						// Other presets get index i+1, for example 1024x768 becomes index 2. The
						// current one gets index 0, which SetResolutionIndex ignores, and red text
						// injected into every style attribute of its copy.
						if(Screen.width != screenWidths[i] || Screen.height != screenHeights[i])
							parsedData += (rawData.Replace("@RES@", screenWidths[i] + "x" + screenHeights[i])).Replace("@INDEX@", (i + 1));
						else
						{
							parsedData += ((rawData.Replace("@RES@", screenWidths[i] + "x" + screenHeights[i])).Replace("@INDEX@", 0)).Replace("style=\"", "style=\"color:#c94023; ");
							fitsAtLeastOnce = true;
						}
					}
				}

				// If the current size is not a preset, one highlighted entry with that size is
				// appended.
				if(!fitsAtLeastOnce)
					parsedData += ((rawData.Replace("@RES@", Screen.width + "x" + Screen.height)).Replace("@INDEX@", 0)).Replace("style=\"", "style=\"color:#c94023; ");

				resoutionsChoices.innerHTML = parsedData;

				// Register the new elements
				StartCoroutine(RegisterListenersForResolutionList(resoutionsChoices));
			}
		}

		// Clears the flag so init actions fire once for each time SetContentAsMenu arms it.
		sendInitActions = false;
		StartCoroutine(ResizeContent(0, true));
		StartCoroutine(ResizeContent(1, false));
    }

	/// <summary>
	/// Rebuilds the current page so the new font base is applied to its original sizes.
	/// </summary>
	public void FontChangedSize()
	{
		if(showingControls)
			SetHtmlContent(controlsHtmls[GlobalSettings.languageIndex]);
		else
			SetHtmlContent(this.specificHtml);
	}

    public void InputClickedDown(UIEvent myEvent)
    {
		actionOnClickDown = myEvent.target["action"];
		if(showingControls)
			timeTillClose = totalTimeTillClose;
    }

	public void InputClickedUp(UIEvent myEvent)
    {
		try {
			// An action runs only when press and release happen on elements with the same action,
			// so dragging off a button cancels it. Exceptions from the action are logged.
			if(actionOnClickDown != myEvent.target["action"])
			{
				actionOnClickDown = string.Empty;
				return;
			}
			ExecuteUniqueAction(myEvent.target["action"]);
		}
		catch(System.Exception myEx) {
			Debug.LogError(myEx.ToString());
		}

		if(showingControls)
			timeTillClose = totalTimeTillClose;
    }

	/// <summary>
	/// The first four names must match exactly, and the rest are found with Contains, so order
	/// matters for overlapping names. Anything unmatched goes to the lesson manager.
	/// </summary>
	public void ExecuteUniqueAction(string action)
	{
		if(action == "CloseMenu")
		{
			rendererArea.HideHtml();
		}
		else if(action == "ToggleZoom")
		{
			Element img = sideUI.document.getElementById("ToggleZoomImg");
			// A toggle's state is read from its image, so the page image decides the new
			// ModeManager value.
			if(img["src"] == toggleOffImgPath)
			{
				img["src"] = toggleOnImgPath;
				modeManager.UserWantsZoom(true);
			}
			else
			{
				img["src"] = toggleOffImgPath;
				modeManager.UserWantsZoom(false);
			}
		}
		else if(action == "ToggleNav")
		{
			Element img = sideUI.document.getElementById("ToggleNavImg");
			if(img["src"] == toggleOffImgPath)
			{
				img["src"] = toggleOnImgPath;
				modeManager.UserWantsController(true);
			}
			else
			{
				img["src"] = toggleOffImgPath;
				modeManager.UserWantsController(false);
			}
		}
		else if(action == "ToggleLaser")
		{
			Element img = sideUI.document.getElementById("ToggleLaserImg");
			if(img["src"] == toggleOffImgPath)
			{
				img["src"] = toggleOnImgPath;
				modeManager.UserWantsLaser(true);
			}
			else
			{
				img["src"] = toggleOffImgPath;
				modeManager.UserWantsLaser(false);
			}
		}
		else if(action.Contains("SetLanguage"))
		{
			// "SetLanguage:2" selects language 2, saves it to LangPref and reloads the scene so
			// the pages load in that language.
			int index = int.Parse(action.Split(':')[1]);
			GlobalSettings.languageIndex = index;
			PlayerPrefs.SetInt("LangPref", index);
			PlayerPrefs.Save();
			Application.LoadLevel(Application.loadedLevel);
		}
		else if(action.Contains("ShowInfoPanel"))
		{
			// The font multiplier is set before the message is shown; the messager later calls
			// back the named method on this object.
			fullScreenHelper.fontMultiplyer = 1.0f;
			messager.ShowFullScreenHtmlMessage(infoMessage[GlobalSettings.languageIndex], 120.0f, this.gameObject, "SetupGoProHtml");
		}
		else if(action.Contains("ShowRegisterInfo"))
		{
			fullScreenHelper.fontMultiplyer = 1.2f;
			messager.ShowFullScreenHtmlMessage(registerInfoHtmls[GlobalSettings.languageIndex], 600000, this.gameObject, "SetupRegistrationHtml");
		}
		else if(action.Contains("ToggleResolutionChoices"))
		{
			Element divChoices = sideUI.document.getElementById("ResolutionChoices");
			Element toggleImg = sideUI.document.getElementById("ToggleResolutionChoices");
			Element toggleTxt = sideUI.document.getElementById("ToggleResolutionChoicesTxt");

			if(divChoices.style.display == "none")
			{
				divChoices.style.display = "block";
				toggleImg["src"] = "ExtraHtml/images/iconMinus.png";
				toggleTxt.style.color = "#c94023";
			}
			else
			{
				divChoices.style.display = "none";
				toggleImg["src"] = "ExtraHtml/images/iconPlus.png";
				toggleTxt.style.color = "#507ea6";
			}
		}
		else if(action.Contains("ToggleFullscreen"))
		{
			Element toggleImg = sideUI.document.getElementById("ToggleFullscreen");

			if(toggleImg["src"] == toggleOffImgPath && !Screen.fullScreen)
			{
				toggleImg["src"] = toggleOnImgPath;
				Screen.SetResolution(50000, 50000, true);
			}
			else if(Screen.fullScreen)
			{
				toggleImg["src"] = toggleOffImgPath;
				Resolution[] br = Screen.resolutions;
				// Windowed mode uses 75% of the last listed resolution, for example 1920x1080
				// gives 1440x810.
				Screen.SetResolution((int)(br[br.Length - 1].width * 0.75f), (int)(br[br.Length - 1].height * 0.75f), false);
			}

			StartCoroutine(ResolutionChangedByUser());
		}
		else if(action.Contains("SetResolutionIndex"))
		{
			// For example, "SetResolutionIndex:3" selects 1280x800; index 0 is the current
			// resolution and does nothing.
			int index = int.Parse(action.Replace("SetResolutionIndex:", string.Empty));
			if(index != 0)
			{
				Screen.SetResolution(screenWidths[index - 1], screenHeights[index - 1], false);
				StartCoroutine(ResolutionChangedByUser());
			}
		}
		else if(action.Contains("ShowProTools"))
		{
			GameObject go = new GameObject("RequestInAppKey");
			// The empty object survives loading scene 0.
			DontDestroyOnLoad(go);
			Application.LoadLevel(0);
		}
		else
		{
			UniqueLessonManager.Instance.ExecuteUniqueAction(action);
		}
	}

	IEnumerator ResolutionChangedByUser()
	{
		// Reloads the current scene one frame after the resolution request.
		yield return null;
		Application.LoadLevel(Application.loadedLevel);
	}

	IEnumerator ShowInformationRequest()
	{
		yield return new WaitForSeconds(2.0f);
		ExecuteUniqueAction("ShowRegisterInfo");
	}

	IEnumerator RegisterListenersForResolutionList(Element list)
	{
		yield return null;
		yield return null;

		foreach(Element element in list.getElementsByTagName("div"))
		{
			if(element["action"] != null && element["action"] != string.Empty)
			{
				element.OnMouseDown += InputClickedDown;
				element.OnMouseUp += InputClickedUp;
			}
		}
	}

	/* Checks the slider values */
	public void SliderDown(UIEvent myEvent)
	{
		// Focusing the slider lets SliderChange and SliderUp find it through Focus.Current. With
		// two children, child 1 is the knob and child 0 the fill bar. The knob image is swapped to
		// its "Actv" variant, for example knob.png becomes knobActv.png.
		myEvent.target.Focus();
		PlaceSliderKnob(myEvent);

		if(Focus.Current.childNodes.Count > 1)
		{
			string backImage = Focus.Current.childNodes[1].style.backgroundImage;
			Focus.Current.childNodes[1].style.backgroundImage = backImage.Replace(".png", string.Empty) + "Actv.png";
		}
		else
		{
			string backImage = Focus.Current.childNodes[0].style.backgroundImage;
			Focus.Current.childNodes[0].style.backgroundImage = backImage.Replace(".png", string.Empty) + "Actv.png";
		}
	}

	public void SliderChange(UIEvent myEvent)
	{
		// Only while this slider is held: SliderDown focuses it and SliderUp lets it go.
		if(Focus.Current == myEvent.target)
			PlaceSliderKnob(myEvent);
	}

	/// <summary>
	/// Restores the knob image by removing "Actv" and releases focus, which stops SliderChange from
	/// moving it.
	/// </summary>
	public void SliderUp(UIEvent myEvent)
	{
		if(Focus.Current == null)
			return;

		if(Focus.Current.childNodes.Count > 1)
		{
			string backImage = Focus.Current.childNodes[1].style.backgroundImage;
			Focus.Current.childNodes[1].style.backgroundImage = backImage.Replace("Actv", string.Empty);
		}
		else
		{
			string backImage = Focus.Current.childNodes[0].style.backgroundImage;
			Focus.Current.childNodes[0].style.backgroundImage = backImage.Replace("Actv", string.Empty);
		}
		if(Focus.Current != null)
			Focus.Current.Unfocus();
	}

	void PlaceSliderKnob(UIEvent myEvent)
	{
		// Pointer position as a fraction of the slider, clamped to [0, 1]. It is also forced to 0
		// within 5 pixels of the render area's left edge.
		float percentage = 1.0f * (myEvent.clientX - Focus.Current.style.Computed.OffsetLeft) / Focus.Current.style.Computed.PixelWidth;
		if(percentage > 1.0f)
			percentage = 1.0f;
		if(percentage < 0.0f || UnityEngine.Input.mousePosition.x <= rendererArea.GetScreenRenderRect().x + 5.0f)
			percentage = 0.0f;


		if(Focus.Current.childNodes.Count > 1)
		{
			// The knob is offset by half its width so it centres on the pointer. For a 200px
			// slider, a 20px knob and a click at 100px, that gives 0.5, left 45% and fill width
			// 50%.
			float realPercentage = percentage - Focus.Current.childNodes[1].style.Computed.PixelWidth * 0.5f / Focus.Current.style.Computed.PixelWidth;
			realPercentage *= 100;
			Focus.Current.childNodes[1].style.left = "" + (int)(realPercentage) + "%";
			Focus.Current.childNodes[0].style.width = "" + (int)(percentage * 100) + "%";
		}
		else
		{
			float realPercentage = percentage - Focus.Current.childNodes[0].style.Computed.PixelWidth * 0.5f / Focus.Current.style.Computed.PixelWidth;
			realPercentage *= 100;
			Focus.Current.firstChild.style.left = "" + (int)(realPercentage) + "%";
		}

		// Reports the value under the slider's id.
		lessonManager.ControlSliderValueChanged(Focus.Current["id"], percentage);
	}

	/// <summary>
	/// Same placement math as PlaceSliderKnob but without notifying the lesson manager. An unknown
	/// id is ignored and out-of-range values are clamped.
	/// </summary>
	public void SetSliderValue(string sliderID, float percentage)
	{
		Element slider = sideUI.document.getElementById(sliderID);
		if(slider == null)
			return;

		if (percentage > 1.0f)
			percentage = 1.0f;
		if(percentage < 0.0f)
			percentage = 0.0f;

		if(slider.childNodes.Count > 1)
		{
			float realPercentage = percentage - slider.childNodes[1].style.Computed.PixelWidth * 0.5f / slider.style.Computed.PixelWidth;
			realPercentage *= 100;
			slider.childNodes[1].style.left = "" + (int)realPercentage + "%";
			slider.childNodes[0].style.width = "" + (int)(percentage * 100) + "%";
		}
		else
		{
			float realPercentage = percentage - slider.firstChild.style.Computed.PixelWidth * 0.5f / slider.style.Computed.PixelWidth;
			realPercentage *= 100;
			slider.firstChild.style.left = "" + (int)realPercentage + "%";
		}
	}

	/// <summary>
	/// Waits three frames, then places the knob and reports the start value.
	/// </summary>
	IEnumerator InitSlider(string sliderID, float percentage)
	{
		yield return null;
		yield return null;
		yield return null;

		SetSliderValue(sliderID, percentage);
		lessonManager.ControlSliderValueChanged(sliderID, percentage);
	}

    /// <summary>
    /// Called back by the messager with the full-screen UI; the helper gets the messager before
    /// setting it up.
    /// </summary>
    public void SetupGoProHtml(WorldUI ui)
    {
		fullScreenHelper.messager = this.messager;
		fullScreenHelper.SetupGoProHtml(ui);
    }

	public void SetupRegistrationHtml(WorldUI ui)
    {
		fullScreenHelper.messager = this.messager;
		fullScreenHelper.SetupRegistrationHtml(ui);
    }
    #endregion
	
	public void HideHtml()
	{
		rendererArea.HideHtml();
	}

	public WorldUI GetUI()
	{
		return sideUI;
	}

	/// <summary>
	/// Hides the panel only when the menu page is shown, so a specific page stays open.
	/// </summary>
	public void AnnotationStarted()
	{
		if(this.showingControls)
			rendererArea.HideHtml();
	}

	public bool IsShowingControls()
	{
		return showingControls;
	}
}
