using UnityEngine;

public class dummy : MonoBehaviour {

	public Material m;
	public Material m2;
	public Material m3;

	private GraphicPloter gp;

	// Use this for initialization
	private void Start () {
		gp = gameObject.AddComponent<GraphicPloter> ();

		// "x^2" would draw the same: Y reads a negative x as a sign, so "-3^2" splits at '^' and
		// gives 9.
		gp.function = "(x)^2";
		// Shows graph x from -2.5 to 2.5 and y from -5 to 5.
		gp.origin = new Vector2 (-2.5f, -5f);
		gp.scale = new Vector2 (5, 10);

		gp.ResetLines(1, new Material[] {m, m2, m3});
		gp.Draw (new Vector2(-15, 15), m2, 0);
		gp.markInterval = new float[]{1, 1};
		gp.markSize = 0.1f;
		gp.axisNames = new string[]{"t", "S"};
		gp.axisPivots = new UIWidget.Pivot[]{UIWidget.Pivot.BottomRight, UIWidget.Pivot.TopRight};
		gp.fontScale = new float[]{0.5f, 0.5f, 0.5f};
		gp.DrawCoords (m3);
	}
}
