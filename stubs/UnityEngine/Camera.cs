// Stand-in for the Unity engine (UnityEngine.dll): cameras and rays. A camera keeps its viewport
// and lens and casts rays through screen points with perspective math; nothing is rendered.
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public class Camera : Behaviour
	{
		const float nearPlane = 0.3f;
		float fixedAspect;
		/// <summary>The viewport as parts of the screen (or of the target texture), from the bottom left.</summary>
		public Rect rect = new Rect(0, 0, 1, 1);
		public float fieldOfView = 60;
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged "MainCamera", else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera[] cameras = FindObjectsOfType(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).ToArray();
				return cameras.FirstOrDefault(c => c.tag == "MainCamera") ?? cameras.FirstOrDefault();
			}
		}

		Vector2 Target() { return targetTexture != null ? new Vector2(targetTexture.width, targetTexture.height) : new Vector2(Screen.width, Screen.height); }
		/// <summary>The viewport in pixels; setting it sets rect.</summary>
		public Rect pixelRect
		{
			get { Vector2 s = Target(); return new Rect(rect.x * s.x, rect.y * s.y, rect.width * s.x, rect.height * s.y); }
			set { Vector2 s = Target(); rect = new Rect(value.x / s.x, value.y / s.y, value.width / s.x, value.height / s.y); }
		}
		/// <summary>Width over height of the viewport, unless a value was set.</summary>
		public float aspect { get { return fixedAspect > 0 ? fixedAspect : pixelRect.width / pixelRect.height; } set { fixedAspect = value; } }
		public void Render() { }

		/// <summary>The ray from the near plane through a screen point (pixels from the bottom left).</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			Rect p = pixelRect;
			float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 d = transform.rotation * new Vector3(((position.x - p.x) / p.width * 2 - 1) * tan * aspect, ((position.y - p.y) / p.height * 2 - 1) * tan, 1);
			return new Ray(transform.position + d * nearPlane, d);
		}
	}
}
