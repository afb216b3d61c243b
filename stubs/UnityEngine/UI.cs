// Stand-in for the Unity engine (UnityEngine.dll): the uGUI components that scenes hold. Nothing is
// laid out: sizes, anchors, offsets, spacing and scroll positions are plain values that the code
// and the host set.
namespace UnityEngine
{
	/// <summary>A transform with a rectangle; AddComponent puts it in place of the object's Transform.</summary>
	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 anchorMin, offsetMin, offsetMax;
		/// <summary>The rectangle's size, which rect reports (centred on the pivot); the host may set it.</summary>
		public Vector2 sizeDelta;
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
		public void SetSizeWithCurrentAnchors(Axis axis, float size) { if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size; }
	}

	public class CanvasGroup : Component
	{
		public bool interactable = true;
		public float alpha = 1;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
		/// <summary>The object's RectTransform, which it gets if it has none yet.</summary>
		public RectTransform rectTransform { get { return GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>(); } }
	}

	public class ScrollRect : Behaviour
	{
		public float verticalNormalizedPosition, horizontalNormalizedPosition;
	}

	public class VerticalLayoutGroup : Behaviour
	{
		public float spacing;
	}
}
