/*
 * Builds a height-field mesh from the text formula in function. Start samples a square grid, asks
 * Z for the height at each point, joins the points into two triangles per cell and hangs the mesh
 * on a new child object. Z evaluates plain strings recursively: it inserts the numbers for x and
 * y, then peels outer parentheses, reads a number, PI or a three-letter call, and otherwise splits
 * at the weakest operator outside parentheses and recurses on both halves. GetClip and the
 * operator scan share the pos, clip, level, zc and res fields.
 */
using UnityEngine;
using System;

public class Graphic3DTest : MonoBehaviour {

	public string function = "sin(x)";

	private string vars = string.Empty;
	private float[] values = new float[10];

	private string zc;
	private int pos;
	private int clip;
	private int level;
	private float res;

	/// <summary>
	/// Walks right from start, tracking parenthesis depth carried on from the clip field, and
	/// returns the index where depth comes back to zero; with clip at 0, "(1+2)*3" from 0 gives 4.
	/// If depth never reaches zero, start is returned.
	/// </summary>
	private int GetClip(string Op, int start) {
		int max = start;
		for (int i = start; i < Op.Length; i++) {
			switch (Op.Substring(i, 1)) {
			case "(":
				this.clip++;
				break;
			case ")":
				this.clip--;
				break;
			}
			if (this.clip == 0) {
				max = i;
				break;
			}
		}
		return max;
	}

	private bool TryVariable(string Op, out float val) {
		int index = this.vars.IndexOf(Op);
		if (index != -1) {
			val = this.values[index];
			return true;
		}
		val = 0f;
		return false;
	}
	
	public float Z(string ex, float x, float y) {
		string text = ex;
		// None of the six function names contain x or y, so substitution leaves them intact.
		// Values are inserted as printed text, so a negative value brings its own '-', which the
		// split below reads as a sign: it is at the start or after another operator.
		text = text.Replace("x", string.Empty + x);
		text = text.Replace("y", string.Empty + y);
		if (text.Length == 0) {
			return 0f;
		}
		// Strip only when the opening parenthesis closes at the very end: "(1+2)" becomes "1+2",
		// but "(1)+(2)" stays, since its first group closes at index 2.
		if (text.StartsWith("(") && this.GetClip(text, 0) == text.Length - 1) {
			text = text.Substring(1, text.Length - 2);
		}
		if (float.TryParse(text, System.Globalization.NumberStyles.Float, null, out this.res)) {
			return this.res;
		}
		if (text.Length == 2 && text == "PI") {
			return 3.14159274f;
		}
		if (text.Length == 1 && this.TryVariable(text, out this.res)) {
			return this.res;
		}
		// A call is three letters, then '(' at index 3, with its match as the last character:
		// "sin(0.5)" gives zc "0.5". Other names, or a group that closes earlier as in "sin(1)+2",
		// fall through to the operator split.
		if (text.Length > 4 && text.Substring(3, 1) == "(") {
			this.pos = this.GetClip(text, 3);
			if (this.pos == text.Length - 1) {
				this.zc = text.Substring(4, this.pos - 4);
				string key = text.Substring(0, 3);
				if (key != null) {
					if (key == "sqr") {
						return Mathf.Sqrt(this.Z(this.zc, x, y));
					}
					if (key == "sin") {
						return Mathf.Sin(this.Z(this.zc, x, y));
					}
					if (key == "cos") {
						return Mathf.Cos(this.Z(this.zc, x, y));
					}
					if (key == "tan") {
						return Mathf.Tan(this.Z(this.zc, x, y));
					}
					if (key == "log") {
						return Mathf.Log10(this.Z(this.zc, x, y));
					}
					if (key == "abs") {
						return Mathf.Abs(this.Z(this.zc, x, y));
					}
				}
			}
		}
		this.pos = 0;
		this.level = 6;
		this.clip = 0;
		// Scanning right to left, an operator at depth zero replaces the choice only if its level
		// is strictly lower, so the lowest level wins, and on a tie the rightmost one: "8-2-1"
		// splits at the second '-' for (8-2)-1 = 5, and "2^3^2" gives (2^3)^2 = 64.
		for (int i = text.Length - 1; i > -1; i--) {
			switch (text.Substring(i, 1)) {
			case "(":
				this.clip++;
				break;
			case ")":
				this.clip--;
				break;
			case "+":
				if (this.clip == 0 && this.level > 0) {
					this.pos = i;
					this.level = 0;
				}
				break;
			case "-":
				// A '-' at index 0 or right after another operator stays as a sign, so "2*-3"
				// splits at '*'.
				if (this.clip == 0 && this.level > 1 && i > 0 && "+-*/%^".IndexOf(text[i - 1]) == -1) {
					this.pos = i;
					this.level = 1;
				}
				break;
			case "*":
				if (this.clip == 0 && this.level > 2) {
					this.pos = i;
					this.level = 2;
				}
				break;
			case "%":
				if (this.clip == 0 && this.level > 3) {
					this.pos = i;
					this.level = 3;
				}
				break;
			case "/":
				if (this.clip == 0 && this.level > 4) {
					this.pos = i;
					this.level = 4;
				}
				break;
			case "^":
				if (this.clip == 0 && this.level > 5) {
					this.pos = i;
					this.level = 5;
				}
				break;
			}
		}
		// pos 0 means no operator was chosen, and an operator in the last place has no right
		// operand; both evaluate to 0.
		if (this.pos == 0 || this.pos == text.Length - 1) {
			return 0f;
		}
		this.zc = text.Substring(this.pos, 1);
		// Operands are kept in locals because the recursive calls reset the shared pos and zc
		// fields.
		string left = text.Substring(0, this.pos);
		string right = text.Substring(this.pos + 1, text.Length - (this.pos + 1));
		string zc = this.zc;
		if (zc != null) {
			if (zc == "+") {
				return this.Z(left, x, y) + this.Z(right, x, y);
			}
			if (zc == "-") {
				return this.Z(left, x, y) - this.Z(right, x, y);
			}
			if (zc == "*") {
				return this.Z(left, x, y) * this.Z(right, x, y);
			}
			if (zc == "/") {
				return this.Z(left, x, y) / this.Z(right, x, y);
			}
			if (zc == "%") {
				return this.Z(left, x, y) % this.Z(right, x, y);
			}
			if (zc == "^") {
				return Mathf.Pow(this.Z(left, x, y), this.Z(right, x, y));
			}
		}
		return 0f;
	}

	public void Start() {

		float w = 8;
		float h = 8;
		Mesh mesh = new Mesh();
		mesh.name = "MESHER";
		// With w = h = 8, each side gets 8 * 15 + 1 = 121 vertices, 14641 in all, and the 120 ×
		// 120 cells need 120 * 120 * 6 = 86400 indices.
		int gridSizeX = (int)w * 15 + 1;
		int gridSizeY = (int)h * 15 + 1;
		int arraySize = (int)w * 15 * ((int)h * 15) * 3 * 2;
		int vertSize = gridSizeX * gridSizeY;
		Vector3[] verts = new Vector3[vertSize];
		Vector2[] uv = new Vector2[vertSize];
		int[] tris = new int[arraySize];
		int cnt = 0;
		float uvW = 1f / 15f;
		float uvH = 1f / 15f;
		float dw = w / 15f;
		float dh = h / 15f;
		
		for (float iy = 0; iy < gridSizeY; iy++) {
			for (float ix = 0; ix < gridSizeX; ix++) {
				// Vertices are stored row by row, so column ix of row iy is at iy * gridSizeX +
				// ix. ix = 0 gives x = -4, and ix = 15 gives x = 4 with uv 1. The formula's value
				// becomes the height on y, while the row sets z.
				verts[cnt] = new Vector3(ix * dw - w / 2f, 
				                         this.Z(this.function, ix*dw - w / 2f, iy*dh - h / 2f),
				                         iy * dh - h / 2f);
				uv[cnt++] = new Vector2(ix * uvW, iy * uvH);
			}
		}
		cnt = 0;
		for (int iy = 0; iy < gridSizeY - 1; iy++) {
			for (int ix = 0; ix < gridSizeX - 1; ix++) {
				// Each cell uses corners on this row and the next, at ix and ix + 1, and emits
				// (this, next, this+1) then (next, next+1, this+1).
				tris[cnt] = iy * gridSizeX + ix;
				tris[cnt + 1] = (iy + 1) * gridSizeX + ix;
				tris[cnt + 2] = iy * gridSizeX + ix + 1;
				tris[cnt + 3] = (iy + 1) * gridSizeX + ix;
				tris[cnt + 4] = (iy + 1) * gridSizeX + ix + 1;
				tris[cnt + 5] = iy * gridSizeX + ix + 1;
				cnt += 6;
			}
		}
		
		mesh.vertices = verts;
		mesh.uv = uv;
		mesh.triangles = tris;
		mesh.RecalculateNormals();
		// The GameObject constructor adds these components, so GetComponent below finds the
		// filter.
		Type[] types = new[] {typeof(MeshRenderer), typeof(MeshFilter), typeof(MeshCollider)};
		GameObject go = new GameObject("Ploin", types);
		go.GetComponent<MeshFilter>().mesh = mesh;
		go.GetComponent<MeshFilter>().sharedMesh = mesh;
		go.transform.parent = transform;
		mesh.RecalculateBounds();
	}
}
