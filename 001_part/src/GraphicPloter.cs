/*
 * Plots the text formula in function as line strips in front of the graphics camera and shows that
 * camera's picture in an HTML image. Y evaluates the formula for one x with the same
 * string-splitting grammar as the 3D evaluator. ResetLines must run first to create the
 * LineRenderers and point counters. Each accepted Draw call then appends a batch of samples to one
 * line, and DrawCoords adds axes, labels and tick marks. Both end by starting UpdateHTML, which
 * renders the camera into a cached texture and points the image element at it; Update keeps that
 * element square.
 */
using PowerUI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GraphicPloter : MonoBehaviour {

	#region fields

	public string function = "x";
	/// <summary>
	/// origin is the plot value at the left and bottom edges, and scale is the plot span across the
	/// view, which is 10 world units wide and high; origin (-2.5, -5) with scale (5, 10) shows x
	/// from -2.5 to 2.5 and y from -5 to 5.
	/// </summary>
	public Vector2 origin = Vector2.zero;
	public Vector2 scale = Vector2.one;
	/// <summary>
	/// DrawCoords reads indexes 0, 1 and 2, for the two axis labels and the origin label, so it
	/// needs three entries.
	/// </summary>
	public float[] fontScale;
	/// <summary>
	/// Marks are drawn on an axis only when its entry is above zero.
	/// </summary>
	public float[] markInterval = new float[]{-1,-1};
	public float markSize = 0.1f;
	public string[] axisNames = new string[]{"X", "Y"};
	public UIWidget.Pivot[] axisPivots = new UIWidget.Pivot[]{UIWidget.Pivot.TopRight, UIWidget.Pivot.TopLeft};
	public float width = 0.02f;
	
	private string vars = string.Empty;
	private float[] values = new float[10];

	private string zc;
	private int pos;
	private int clip;
	private int level;
	private float res;
	private Camera c;
	private Element graph;
	private bool odd = false;
	private GameObject gpHolder;

	// User must set these values
	private LineRenderer[] lines;
	public Material[] materials;
	
	// this array will holde the residual count of the points in the graph line
	private int[] dotsCount;
	private bool initalized = false;

	public int step = 0;

	private UIPlaceHTMLRendererArea renderArea;
	#endregion

	private void Initialize() {
		if (!initalized) {
			// The rotation is reset to identity, so the camera looks along +z and the x and y
			// offsets added to its position below fall straight on the view's horizontal and
			// vertical.
			c = GameObject.Find ("GraphicsCamera").GetComponent<Camera>();
			gpHolder = GameObject.Find ("GraphicHolder");
			c.transform.rotation = new Quaternion (0, 0, 0, 1);
			initalized = true;   
		}
	}

	/// <summary>
	/// Replaces lines and dotsCount with fresh arrays of numberOfLines entries, so it must run
	/// before Draw; ms needs at least that many materials, one per line in order.
	/// </summary>
	public void ResetLines(int numberOfLines, Material[] ms) {
		Initialize();
		lines = new LineRenderer[numberOfLines];
		dotsCount = new int[numberOfLines];
		
		for (int i = 0; i < numberOfLines; i++) {
			GameObject newLine = new GameObject("Line");
			newLine.tag = "Graphic";
			
			newLine.transform.parent = gpHolder.transform;
			newLine.layer = gpHolder.layer;
			LineRenderer lr = newLine.AddComponent<LineRenderer>();
			lr.material = ms[i];
			
			lines[i] = lr;
		}
	}

	/// <summary>
	/// Same depth walk as in the 3D evaluator: returns where depth, carried on from clip, returns
	/// to zero, or start if it never does.
	/// </summary>
	private int GetClip(string Op, int start) {
		int result = start;
		for (int i = start; i < Op.Length; i++) {
			switch (Op.Substring(i, 1)) {
			case "(":
				clip++;
				break;
			case ")":
				clip--;
				break;
			}
			if (clip == 0) {
				result = i;
				break;
			}
		}
		return result;
	}

	private bool TryVariable(string Op, out float val) {
		int pos = vars.IndexOf(Op);
		if (pos != -1) {
			val = values[pos];
			return true;
		}
		val = 0;
		return false;
	}

	/// <summary>
	/// Uses the same grammar as Graphic3DTest.Z with x only. "(x)^2" at x=3 becomes "(3)^2", splits
	/// at '^', and gives 9. A '-' at the start or after another operator is a sign, not an operator.
	/// </summary>
	public float Y(string ex, float x) {
		string text = ex;
		text = text.Replace("x", string.Empty + x);
		if (text.Length == 0) {
			return 0;
		}
		if (text.StartsWith("(") && GetClip(text, 0) == text.Length - 1) {
			text = text.Substring(1, text.Length - 2);
		}
		if (float.TryParse(text, System.Globalization.NumberStyles.Float, null, out this.res)) {
			return this.res;
		}
		if (text.Length == 2 && text == "PI") {
			return 3.14159274f;
		}
		if (text.Length == 1 && TryVariable(text, out this.res)) {
			return this.res;
		}
		// Three letters, '(' at index 3 and its match last make a call on the inside: "abs(x)" at
		// x = -2 becomes "abs(-2)", evaluates "-2" and returns 2.
		if (text.Length > 4 && text.Substring(3, 1) == "(") {
			pos = GetClip(text, 3);
			if (pos == text.Length - 1) {
				zc = text.Substring(4, pos - 4);
				string key = text.Substring(0, 3);
				if (key != null) {
					if (key == "sqr") {
						return Mathf.Sqrt(Y(zc, x));
					}
					if (key == "sin") {
						return Mathf.Sin(Y(zc, x));
					}
					if (key == "cos") {
						return Mathf.Cos(Y(zc, x));
					}
					if (key == "tan") {
						return Mathf.Tan(Y(zc, x));
					}
					if (key == "log") {
						return Mathf.Log10(Y(zc, x));
					}
					if (key == "abs") {
						return Mathf.Abs(Y(zc, x));
					}
				}
			}
		}
		pos = 0;
		level = 6;
		clip = 0;
		// The depth-zero operator with the lowest level wins, the rightmost on a tie: "1+2*3"
		// picks the '+' and gives 1 + 6 = 7.
		for (int i = text.Length - 1; i > -1; i--) {
			switch (text.Substring(i, 1)) {
			case "(":
				clip++;
				break;
			case ")":
				clip--;
				break;
			case "+":
				if (clip == 0 && level > 0) {
					pos = i;
					level = 0;
				}
				break;
			case "-":
				if (clip == 0 && level > 1 && i > 0 && "+-*/%^".IndexOf(text[i - 1]) == -1) {
					pos = i;
					level = 1;
				}
				break;
			case "*":
				if (clip == 0 && level > 2) {
					pos = i;
					level = 2;
				}
				break;
			case "%":
				if (clip == 0 && level > 3) {
					pos = i;
					level = 3;
				}
				break;
			case "/":
				if (clip == 0 && level > 4) {
					pos = i;
					level = 4;
				}
				break;
			case "^":
				if (clip == 0 && level > 5) {
					pos = i;
					level = 5;
				}
				break;
			}
		}
		if (pos == 0 || pos == text.Length - 1) {
			return 0;
		}
		zc = text.Substring(pos, 1);
		string left = text.Substring(0, pos);
		string right = text.Substring(pos + 1, text.Length - (pos + 1));
		// zc is read here before the operand calls reset it, which is why left and right are
		// locals.
		switch (zc) {
		case "+":
			return Y(left, x) + Y(right, x);
		case "-":
			return Y(left, x) - Y(right, x);
		case "*":
			return Y(left, x) * Y(right, x);
		case "/":
			return Y(left, x) / Y(right, x);
		case "%":
			return Y(left, x) % Y(right, x);
		case "^":
			return Mathf.Pow(Y(left, x), Y(right, x));
		default:
			return 0;
		}
	}

	public void Draw(Vector2 range, Material lineMaterial, int lineIndex) {

		if (!initalized) {
			Initialize();
		}

		// The test uses the count before the increment, so calls 1, 6, 11 and so on draw, and the
		// rest return at once.
		if (step++ % 5 != 0) {
			return;
		}

		if (renderArea == null) {
			renderArea = ReferenceManager.GetReference ("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea> ();
		}

		// Points per batch are a tenth of scale.x times the range width, at least 1: scale.x = 5
		// and range (-15, 15) give 150 / 10 = 15.
		int interval = Mathf.Max((int)(scale.x * (range.y - range.x))/10, 1);
		
		// increment the number of point in the line by the interval being drew
		dotsCount[lineIndex] += interval;
		
		// all this methods will add rendering cost 
		lines[lineIndex].SetVertexCount(dotsCount[lineIndex]);
		lines[lineIndex].SetWidth(width, width);
		Vector3 camerasize = new Vector3 (5, 5, 1);
		//The camera coordinates goes from 5 to -5
		
		//Calculate the factors of the points positions:
		float factX = camerasize.x / (scale.x / 2);
		float factY = camerasize.y / (scale.y / 2);

		//Calculte the offset of origin:
		float originX = - camerasize.x - origin.x * (camerasize.x / (scale.x/2));
		float originY = - camerasize.y - origin.y * (camerasize.y / (scale.y/2));

		//Change the position of each point:
		for (int t = 0; t < interval; t++) {
			
			// Samples start at range.x and step by the range width over interval, stopping one
			// step short of range.y: 15 points over (-15, 15) run -15, -13, ..., 13.
			float x = (float)t / (float)interval * (range.y - range.x) + range.x;
			// Only the last interval slots of the grown line are filled, so earlier batches keep
			// their points; z = 1 puts them one unit in front of the camera.
			lines[lineIndex].SetPosition(dotsCount[lineIndex] - interval + t, 
			                             new Vector3(x * factX + originX, Y(function, x) * factY + originY, 1) + 
			             						c.transform.position);
		}

		StartCoroutine (UpdateHTML());
	}

	// this is a graphically more expensive method as it reset the line everytime
	// instead of incrementing
	// the interval marks is useful for debugging
	public void DrawCoords(Material axisMaterial) {
		DrawCoords (axisMaterial, 5 * width);
	}

	public void DrawCoords (Material axisMaterial, float overrideWidth) {
		if (!initalized) {
			Initialize();
		}

		if (scale.x == 0 || scale.y == 0) {
			throw new ArgumentException("Scale cannot be zero");
		}

		Vector3 abs = new Vector3 (5, 5, 1);
		//The camera coordinates goes from 5 to -5
		
		//Calculte the offset of origin:
		float originX = -abs.x - origin.x * (abs.x/(scale.x/2));
		float originY = -abs.y - origin.y * (abs.y/(scale.y/2));
		
		//Draw the axys:
		//Y
		GameObject Yaxis = new GameObject("Axis");
		Yaxis.transform.parent = gpHolder.transform;
		Yaxis.layer = ((Transform)gpHolder.transform).gameObject.layer;
		LineRenderer lryaxis = Yaxis.AddComponent<LineRenderer>();
		lryaxis.material = axisMaterial;
		lryaxis.SetVertexCount(2);
		// The extra unit of z puts the axes at z 2, one unit behind the curve at z 1 as seen from
		// the camera.
		lryaxis.SetPosition (0, new Vector3(originX, -5, 1) + c.transform.position + new Vector3(0, 0, 1));
		lryaxis.SetPosition (1, new Vector3(originX, 5, 1) + c.transform.position + new Vector3(0, 0, 1));
		lryaxis.SetWidth (overrideWidth, overrideWidth);
		
		//X
		GameObject Xaxis = new GameObject("Axis");
		Xaxis.transform.parent = gpHolder.transform;
		Xaxis.layer = ((Transform)gpHolder.transform).gameObject.layer;
		LineRenderer lrxaxis = Xaxis.AddComponent<LineRenderer>();
		lrxaxis.material = axisMaterial;
		lrxaxis.SetVertexCount(2);
		lrxaxis.SetPosition (0, new Vector3(-5, originY, 1) + c.transform.position + new Vector3(0, 0, 1));
		lrxaxis.SetPosition (1, new Vector3(5, originY, 1) + c.transform.position + new Vector3(0, 0, 1));
		lrxaxis.SetWidth (overrideWidth, overrideWidth);
		
		//Update the coordenates:
		//X
		GameObject labelY = GameObject.Instantiate(Resources.Load("AxisLabel")) as GameObject;
		labelY.GetComponent<UILabel>().color = axisMaterial.color;
		labelY.transform.position = new Vector3(5, originY - 0.15f, 1) + c.transform.position;
		labelY.transform.parent = gpHolder.transform;
		labelY.layer = gpHolder.layer;
		labelY.GetComponent<UILabel>().text = axisNames[0];
		labelY.GetComponent<UILabel>().pivot = axisPivots[0];
		labelY.transform.localScale = new Vector3(fontScale[0], fontScale[0], fontScale[0]);
		
		//Y
		GameObject labelX = GameObject.Instantiate(Resources.Load("AxisLabel")) as GameObject;
		labelX.GetComponent<UILabel>().color = axisMaterial.color;
		labelX.transform.parent = gpHolder.transform;
		labelX.layer = gpHolder.layer;
		labelX.GetComponent<UILabel>().text = axisNames[1];
		labelX.GetComponent<UILabel>().pivot = axisPivots[1];
		labelX.transform.Rotate(0, 0, 90);
		labelX.transform.localScale = new Vector3(fontScale[1], fontScale[1], fontScale[1]);
		labelX.transform.position = new Vector3(originX + 0.5f, 5, 1) + c.transform.position;
		
		//Origin
		GameObject labelO = GameObject.Instantiate(Resources.Load("AxisLabel")) as GameObject;
		labelO.GetComponent<UILabel>().color = axisMaterial.color;
		labelO.transform.position = new Vector3(originX, originY, 1) + c.transform.position;
		labelO.transform.parent = gpHolder.transform;
		labelO.layer = gpHolder.layer;
		labelO.GetComponent<UILabel>().text = "0 ";
		labelO.GetComponent<UILabel>().pivot = UIWidget.Pivot.TopRight;
		labelO.transform.localScale = new Vector3 (fontScale[2], fontScale[2], fontScale[2]);
		
		/* Marks */
		
		// X
		if (markInterval[0] > 0) {
			// Ticks sit on whole multiples of the interval, starting at or below origin.x. With
			// origin.x = -2.5, interval 1 and scale.x = 5, the offset is -3 * 2 = -6, and tick i
			// lands at 2i - 6, which covers plot values -3 to 2 for (int)5 / 1 + 1 = 6 ticks.
			float cam2units10thOffsetX = Mathf.Floor(origin.x / markInterval[0]) * markInterval[0] * (10 / scale.x);
			
			for (int i = 0; i < (int)scale.x / markInterval[0] + 1; i++) {
				GameObject scaleMark = new GameObject("ScaleMarkX");
				scaleMark.transform.parent = gpHolder.transform;
				scaleMark.layer = ((Transform)gpHolder.transform).gameObject.layer;
				LineRenderer lrMark = scaleMark.AddComponent<LineRenderer>();
				lrMark.material = axisMaterial;
				lrMark.SetVertexCount(2);
				lrMark.SetPosition(0, new Vector3(i * (10/scale.x * markInterval[0]) - 5 - origin.x * (10 / scale.x) + cam2units10thOffsetX, originY + markSize, 1) 
				                   + c.transform.position);
				lrMark.SetPosition(1, new Vector3(i * (10/scale.x * markInterval[0]) - 5 - origin.x * (10 / scale.x) + cam2units10thOffsetX, originY - markSize, 1)
				                   + c.transform.position);
				lrMark.SetWidth(overrideWidth / 5, overrideWidth / 5);
			}                 
		}
		
		// Y
		if (markInterval[1] > 0) {
			// Same layout vertically: origin.y = -5, interval 1 and scale.y = 10 give offset -5
			// and ticks at i - 5 for the 11 values -5 to 5.
			float cam2units10thOffsetY = Mathf.Floor(origin.y / markInterval[1]) * markInterval[1] * (10 / scale.y);
			
			for (int i = 0; i < (int)scale.y / markInterval[1] + 1; i++) {
				GameObject scaleMark = new GameObject("ScaleMarkY");
				scaleMark.transform.parent = gpHolder.transform;
				scaleMark.layer = ((Transform)gpHolder.transform).gameObject.layer;
				LineRenderer lrMark = scaleMark.AddComponent<LineRenderer>();
				lrMark.material = axisMaterial;
				lrMark.SetVertexCount(2);
				lrMark.SetPosition(0, new Vector3(originX + markSize, i * (10/scale.y * markInterval[1]) - 5 - origin.y * (10 / scale.y) + cam2units10thOffsetY,  1)
				                   + c.transform.position);
				lrMark.SetPosition(1, new Vector3(originX - markSize, i * (10/scale.y * markInterval[1]) - 5 - origin.y * 10/scale.y + cam2units10thOffsetY, 1)
				                   + c.transform.position);
				lrMark.SetWidth(overrideWidth / 5, overrideWidth / 5);
			}                 
		}

		StartCoroutine (UpdateHTML());
	}

	public static void CleanAll() {
		GameObject gpHolder = GameObject.Find ("GraphicHolder");
		// GetComponentInChildren checks the holder itself first, so this is the holder's own
		// Transform, and enumerating it yields its direct children; each child and its subtree is
		// destroyed at the end of the frame while the holder stays.
		foreach (Transform t in gpHolder.GetComponentInChildren<Transform>()) {
			if (t.gameObject != gpHolder)
				GameObject.Destroy(t.gameObject);
		}
	}

	/// <summary>
	/// Puts each character on its own line followed by spaces, so "ab" gives "a" and "b" on two
	/// lines, with a newline at the end.
	/// </summary>
	public static string VerticalString(string source) {
		string result = string.Empty;
		
		foreach(char c in source) {
			result += c + "         \n";
		}
		
		return result;
	}

	/// <summary>
	/// Waits one frame, looks up the image element if still unset, then stores a new 256 × 256
	/// render of the graphics camera under the key "graph".
	/// </summary>
	public IEnumerator UpdateHTML() {
		yield return null;
		if (graph == null) {
			FindReference ();
		}

		ImageCache.Add("graph", this.c.GetComponent<GraphicsCamera>().SetViewToTexture(256, 256));
		
		// clean the url of "src" to set them again
		graph ["src"] = string.Empty;
		// and again with the new camera viewtoTexture
		graph ["src"] = "cache://graph";
	}

	public void FindReference() {
		graph = HtmlManager.Instance.GetComponent<RightSideHtmlsManager>().GetUI ().document.getElementById ("GraphImage");
		renderArea = ReferenceManager.GetReference ("RightHtmlRenderArea").GetComponent<UIPlaceHTMLRendererArea> ();
	}

	private void Update() {
		if (graph != null) {
			// this is a weird one, but it seems to be the only way to manage 
			// the graph size to fit the bigger font
			// Resize Image
			// the way this works is that the image will always be the smallest between height and width
			float size = Mathf.Min (renderArea.GetScreenRenderRect().height * 0.6f, renderArea.GetScreenRenderRect().width);
			
			// The side is the smaller of 60% of the area's height and its full width: an area 400
			// wide and 800 high gives min(480, 400) = 400, so the image is 400px square.
			graph.style.height = (int)size + "px";
			graph.style.width = (int)size + "px";
		}
	}

	public Element GetGraphElement() {
		return graph;
	}
}
