/*
 * Drives this object's camera as a movable magnifier over the main camera's screen area. SetTarget
 * turns a pixel offset from the screen centre into a mask position at `depth` along that screen
 * ray, then aims this object toward the matching main-camera point. LateUpdate places the target
 * again when this object or the viewport centre moves, and it rescales the mask. Clicks and drags
 * set targetPos and delta, and SetState switches the camera, lupaSprite and the children together.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraMask : MonoBehaviour
{
	public Transform mask;
	public bool autoUpdate = true;
	public float depth = 2f;
	public float size = 0.2f;
	private bool maskEnabled;
	public bool startEnabled = false;
	private List<Transform> children = new List<Transform>();
	private Vector2 delta;
	/// <summary>
	/// Target as a pixel offset from the centre of this camera's pixel rect, so LateUpdate can
	/// apply it again after the rect moves.
	/// </summary>
	private Vector2 targetPos;
	/// <summary>
	/// Below 1, SetTarget aims this object at a point pulled toward the screen centre; for example,
	/// 0.5 takes (800, 300) to (600, 300) on an 800x600 rect.
	/// </summary>
	public float compensation = 1;
	private Vector3 lastCamPos;
	public bool activateChilds = true;
	private ModeManager modeManager;
	private bool updated = false;
	public UISprite lupaSprite;
	public string spriteNameUp;
	public string spriteNameDown;

	private bool initialized = false;

	// Use this for initialization
	void Start ()
	{
		// Destroy takes effect only at the end of the frame, so Start returns after either warning.
		if (camera == null) {
			Debug.LogWarning ("CameraMask: camera not found");
			Destroy (this);
			return;
		}
		if (mask == null) {
			Debug.LogWarning ("CameraMask: mask not defined");
			Destroy (this);
			return;
		}

		// A scene object named ModeManager with that component must exist, or this line throws.
		modeManager = GameObject.Find ("ModeManager").GetComponent<ModeManager> ();
		delta = Vector2.zero;
		children = new List<Transform> ();
		for (int i = 0; i < transform.childCount; i++) {
			children.Add (transform.GetChild (i));
		}
		SetPixelSize ();
		targetPos = Vector2.zero;
		SetTarget (targetPos);
		ResetDrag (targetPos);
		lastCamPos = transform.position;
		camera.enabled = false;
		initialized = true;
		SetState (startEnabled);

	}

	void LateUpdate ()
	{
		if (Input.GetKeyUp (KeyCode.Z)) {
			Switch ();
		}
		if (autoUpdate && !updated) {
			if (lastCamPos != transform.position || camera.rect.center != Camera.main.rect.center) {
				SetPixelSize ();
				SetTarget (targetPos);
			}
		}
		updated = false;
		SetSizes ();
		lastCamPos = transform.position;
	}

	void OnEnable ()
	{
		// OnEnable also runs before the first Start, when mask and children are not set up yet.
		if (initialized) {
			SetState (startEnabled);
		}
	}

	void SetPixelSize ()
	{
		camera.pixelRect = Camera.main.pixelRect;
	}

	public void Switch ()
	{
		SetState (!maskEnabled);

	}

	public void SetState (bool state)
	{
		maskEnabled = state;
		Adjust ();
	}
	
	private void Adjust ()
	{
		if (lupaSprite != null) {
			if (maskEnabled) {
				lupaSprite.spriteName = spriteNameDown;
			} else {
				lupaSprite.spriteName = spriteNameUp;
			}
		}
		camera.enabled = maskEnabled;
		if (activateChilds) {
			foreach (Transform child in children) {
				child.gameObject.SetActive (maskEnabled);
			}
		}
	}

	public void Reset ()
	{
		SetState (startEnabled);
		delta = Vector2.zero;
		targetPos = Vector2.zero;
		ResetDrag (targetPos);
		SetTarget (targetPos);
	}

	private void PutAtRelative (Vector2 pos)
	{
		Rect r = camera.rect;
		r.x = pos.x;
		r.y = pos.y;
		camera.rect = r;
	}

	private void SetTarget (Vector2 pos)
	{
		// Example: with an 800x600 pixel rect at the origin, an offset of (500, 0) becomes (900,
		// 300), is clamped to (800, 300), and targetPos is stored as (400, 0).
		pos += camera.pixelRect.center;
		
		Vector2 max = new Vector2 (
			camera.pixelRect.xMax,
			camera.pixelRect.yMax
		);
		
		Vector2 min = new Vector2 (
			camera.pixelRect.xMin,
			camera.pixelRect.yMin
		);
		pos = PutInRange (min, pos, max);
		targetPos = pos - camera.pixelRect.center;
		Vector3 maskPos1 = ScreenToWorld (pos, camera, depth);
		Vector3 maskPos2;
		if (compensation >= 1) {
			maskPos2 = ScreenToWorld (pos, Camera.main, depth);
		} else {
			pos = Vector3.Lerp (camera.pixelRect.center, pos, compensation);
			maskPos2 = ScreenToWorld (pos, Camera.main, depth);
		}

		mask.transform.position = maskPos1;
		transform.LookAt (maskPos2, Camera.main.transform.up);
		mask.transform.LookAt (transform, Camera.main.transform.up);
	}

	private void SetSizes ()
	{
		// Scales the mask by the field-of-view ratio; for example, 30/60 with size 0.2 gives 0.1.
		float correction = camera.fieldOfView / (Camera.main.fieldOfView);
		mask.transform.localScale = Vector3.one * correction * size;
	}

	public Vector3 ScreenToWorld (Vector3 point, Camera camera, float depth)
	{
		Ray ray = camera.ScreenPointToRay (point);
		Vector3 pos = ray.GetPoint (depth);
		return pos;
	}
	
	public static Vector2 PutInRange (Vector2 min, Vector2 target, Vector2 max)
	{
		return new Vector2(Mathf.Clamp(target.x, min.x, max.x), Mathf.Clamp(target.y, min.y, max.y));
	}
	void ResetDrag (Vector2 newPos)
	{
		// delta keeps the target's distance from the pointer: target (100, 0) and a click at (80,
		// 10) give delta (20, -10), so a drag to (120, 10) sets the target to (140, 0).
		delta = targetPos - newPos;
		targetPos = newPos;
	}

	void WasDraggedAbs (DragByCollider.PosDelta posDelta)
	{
		posDelta.pos -= camera.pixelRect.center;
		
		SetTarget (posDelta.pos + delta);
		modeManager.MomentarilyIgnoreCameraInput ();
	}

	private void WasClicked (Vector2 pos)
	{
		pos -= camera.pixelRect.center;
		ResetDrag (pos);
		modeManager.MomentarilyIgnoreCameraInput ();
	}

}
