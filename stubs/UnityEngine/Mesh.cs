// Stand-in for the Unity engine (UnityEngine.dll): materials, renderers and meshes keep the data
// they are given (a line's points and widths, a mesh's arrays); nothing is drawn.
using System;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		/// <summary>For the host: the widths SetWidth set.</summary>
		public float startWidth { get; private set; } = 1;
		public float endWidth { get; private set; } = 1;
		/// <summary>For the host: the number of points (SetVertexCount) and each point.</summary>
		public int positionCount { get { return points.Length; } }
		public Vector3 GetPosition(int index) { return points[index]; }

		/// <summary>Points already set keep their places when the count grows.</summary>
		public void SetVertexCount(int count) { Array.Resize(ref points, Math.Max(count, 0)); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= points.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
			else points[index] = position;
		}
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0], normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		/// <summary>Each vertex's normal is the normalised sum of the (area-weighted) normals of its triangles, whose front is clockwise.</summary>
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 n = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				normals[a] += n;
				normals[b] += n;
				normals[c] += n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}
		/// <summary>Bounds are not kept.</summary>
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
	}
}
