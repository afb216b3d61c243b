using UnityEngine;

/// <summary>
/// A GUI panel the user can move: NGUI sends OnDrag with the pointer's movement in pixels, which
/// moves the panel by pixelSize world units a pixel.
/// </summary>
public class DraggableGUIPanel : MonoBehaviour {

	public float pixelSize = 0.01f;

	private void OnDrag(Vector2 delta) {
		transform.localPosition += new Vector3(delta.x, delta.y, 0) * pixelSize;
	}
}
