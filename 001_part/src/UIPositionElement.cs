using UnityEngine;

/// <summary>
/// Sizes a GUI element relative to the screen: its local scale follows relativeSize every frame,
/// so other scripts resize it by changing relativeSize.
/// </summary>
public class UIPositionElement : MonoBehaviour {

	public Vector2 relativeSize = Vector2.one;

	private void LateUpdate() {
		transform.localScale = new Vector3(relativeSize.x, relativeSize.y, transform.localScale.z);
	}
}
