using PowerUI;
using UnityEngine;
using System.Linq;

public class GraphicsCamera : MonoBehaviour {

	private Camera thisCamera;
	public GameObject targetObject;
	public float aspect = 1.6f; // this is the problem, the aspect has to be bigger than one, to make the graphic work
	public float baseY = 0.5f; // the size of the camera (cameras are weird they don't really have a size, they are perspective images)
	// the positions of the camera
	public float pX = 0.5f;
	public float pY = 0.5f;

	private void Start() {
		thisCamera = GetComponent<Camera>();
		// Applied only here, so later changes to aspect do not reach the camera.
		thisCamera.aspect = aspect;
	}

	// lead with the issue of refreshing the camera contents:
	// http://stackoverflow.com/questions/3289101/how-to-convert-screen-to-unity3d-texture
	public Texture2D SetViewToTexture(int width, int height) {

		// save the configurations from the actual camera
		Rect saveRect = thisCamera.rect;

		// resize the camera view on the memory
		thisCamera.rect = new Rect(0.0F, 0.0F, 1.0F, 1.0F);

		// have a render texture to render the camera frame
		RenderTexture renderTexture = new RenderTexture(width, height, 24);

		// set the camera to render on that texture
		thisCamera.targetTexture = renderTexture;

		// create a texture 2d to send to html 
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);

		// render the camera view to the texture
		thisCamera.Render();

		// copy the current grapich view the render texture
		RenderTexture.active = renderTexture;
		// ReadPixels copies from RenderTexture.active, so that must be set first; Apply uploads
		// the pixels. Each call returns a new Texture2D.
		tex.ReadPixels(new Rect(0.0F, 0.0F, width, height), 0, 0);
		tex.Apply();

		// reset the camera config
		thisCamera.targetTexture = null;
		// Clearing both targets sends later renders back to the screen, and the temporary render
		// texture is released before return.
		RenderTexture.active = null;
		Destroy(renderTexture);

		// reload the camera config
		thisCamera.rect = saveRect;

		// return the texture reference
		return tex;
	}

	private void Update() {
	}
}
