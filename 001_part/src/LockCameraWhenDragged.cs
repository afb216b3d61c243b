using UnityEngine;

/// <summary>
/// On a draggable panel part: NGUI sends OnPress(bool) while the pointer holds its collider. While
/// it is held the camera input is paused, and IsPressed tells the panels not to close.
/// </summary>
public class LockCameraWhenDragged : MonoBehaviour {

	private bool pressed = false;

	private void OnPress(bool isPressed) {
		pressed = isPressed;
	}

	private void Update() {
		if (pressed) {
			ModeManager.Instance.MomentarilyIgnoreCameraInput();
		}
	}

	public bool IsPressed() {
		return pressed;
	}
}
