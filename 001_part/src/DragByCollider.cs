using UnityEngine;

/// <summary>
/// Lets the pointer drag an object by its collider: a press on the collider sends
/// WasClicked(Vector2) to target, and each move while held sends WasDraggedAbs(PosDelta) with the
/// absolute screen position.
/// </summary>
public class DragByCollider : MonoBehaviour {

	public class PosDelta {
		public Vector2 pos;
	}

	public GameObject target;
	public Camera inputCamera;
	private bool dragging = false;
	private Vector2 lastPos;

	private void Update() {
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0) && IsUnderPointer(pos)) {
			dragging = true;
			lastPos = pos;
			target.SendMessage("WasClicked", pos);
		} else if (dragging && Input.GetMouseButton(0)) {
			if (pos != lastPos) {
				lastPos = pos;
				PosDelta posDelta = new PosDelta();
				posDelta.pos = pos;
				target.SendMessage("WasDraggedAbs", posDelta);
			}
		} else {
			dragging = false;
		}
	}

	private bool IsUnderPointer(Vector2 pos) {
		Camera cam = inputCamera != null ? inputCamera : Camera.main;
		foreach (RaycastHit hit in Physics.RaycastAll(cam.ScreenPointToRay(pos))) {
			if (hit.collider.gameObject == gameObject) {
				return true;
			}
		}
		return false;
	}
}
