// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): plain components that keep
// what the app sets on them (text, sprite name, texture, colour, pivot). Nothing is drawn.
// Public fields, so that Object.Instantiate copies them as it copies a scene's serialized values.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Pivot pivot;
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
