// Stand-in for the Unity engine (UnityEngine.dll): colliders, contacts and ray casts against box
// colliders. No physics is simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>A box in its object's space: center and size scale, turn and move with the transform.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;
	}

	/// <summary>Its mesh is not kept, so rays never hit it.</summary>
	public class MeshCollider : Collider { }

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>Every enabled box collider of an active object, not on the "Ignore Raycast" layer, that the ray enters (a ray starting inside a box does not hit it).</summary>
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (BoxCollider box in Object.FindObjectsOfType(typeof(BoxCollider)))
			{
				if (!box.enabled || box.gameObject.layer == 2) continue;
				Vector3 o = box.transform.InverseTransformPoint(ray.origin), d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
				float[] from = { o.x, o.y, o.z }, along = { d.x, d.y, d.z }, mid = { box.center.x, box.center.y, box.center.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float lo = mid[i] - Mathf.Abs(half[i]), hi = mid[i] + Mathf.Abs(half[i]);
					if (along[i] == 0) { if (from[i] < lo || from[i] > hi) exit = float.NegativeInfinity; continue; }
					float a = (lo - from[i]) / along[i], b = (hi - from[i]) / along[i];
					enter = Mathf.Max(enter, Mathf.Min(a, b));
					exit = Mathf.Min(exit, Mathf.Max(a, b));
				}
				if (enter >= 0 && enter <= exit) hits.Add(new RaycastHit { collider = box, distance = enter, point = ray.GetPoint(enter) });
			}
			return hits.ToArray();
		}
	}
}
