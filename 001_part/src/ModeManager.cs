using UnityEngine;

/// <summary>
/// Keeps what the user chose in the right menu (zoom, navigation controller, laser) and lets
/// on-screen tools pause the camera input while they are being used.
/// </summary>
public class ModeManager : MonoBehaviour {

	public bool zoom = true;
	public bool controller = false;
	public bool laser = false;
	private int ignoreCameraInputUntil = -1;

	public static ModeManager Instance {
		get {
			return (ModeManager)XBehaviour.GetSingleInstance<ModeManager>();
		}
	}

	public bool UserWantsZoom() { return zoom; }
	public void UserWantsZoom(bool value) { zoom = value; }
	public bool UserWantsController() { return controller; }
	public void UserWantsController(bool value) { controller = value; }
	public bool UserWantsLaser() { return laser; }
	public void UserWantsLaser(bool value) { laser = value; }

	/// <summary>
	/// The camera ignores its input in this frame and the next, so a drag on a tool does not also
	/// turn the view.
	/// </summary>
	public void MomentarilyIgnoreCameraInput() {
		ignoreCameraInputUntil = Time.frameCount + 1;
	}

	public bool IsCameraInputIgnored() {
		return Time.frameCount <= ignoreCameraInputUntil;
	}
}
