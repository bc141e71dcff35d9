// Stand-in for the Unity engine's renderers, colliders, materials, cameras and debug drawing.
// Nothing is drawn: Gizmos and Debug keep each shape in a list that the host can read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;

		/// <summary>
		/// The mesh's own box; a unit cube unless the host sets another.
		/// </summary>
		public Bounds meshBounds = new Bounds(Vector3.zero, Vector3.one);

		public Bounds bounds
		{
			get { return WorldBox(transform, meshBounds); }
		}

		/// <summary>
		/// The world-space box around the eight corners of a local box.
		/// </summary>
		internal static Bounds WorldBox(Transform transform, Bounds local)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3 min = local.min;
			Vector3 max = local.max;
			Bounds box = new Bounds(m.MultiplyPoint(min), Vector3.zero);
			for (int i = 1; i < 8; i++)
			{
				box.Encapsulate(m.MultiplyPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
			}
			return box;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Bounds meshBounds = new Bounds(Vector3.zero, Vector3.one);

		public Bounds bounds
		{
			get { return Renderer.WorldBox(transform, meshBounds); }
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture2D mainTexture;
	}

	/// <summary>
	/// A perspective camera looking along its transform's forward axis.
	/// </summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public int cullingMask = -1;
		public int pixelWidth = 1280;
		public int pixelHeight = 720;

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> cameras = new List<Camera>();
				foreach (GameObject go in GameObject.all)
				{
					Camera camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled && go.activeInHierarchy)
					{
						cameras.Add(camera);
					}
				}
				return cameras.ToArray();
			}
		}

		private float HalfHeight
		{
			get { return Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad); }
		}

		/// <summary>
		/// Pixels from the bottom left; z is the distance in front of the camera.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float aspect = pixelWidth / (float)pixelHeight;
			return new Vector3((p.x / (p.z * HalfHeight * aspect) + 1) / 2 * pixelWidth, (p.y / (p.z * HalfHeight) + 1) / 2 * pixelHeight, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float aspect = pixelWidth / (float)pixelHeight;
			float x = (position.x / pixelWidth * 2 - 1) * position.z * HalfHeight * aspect;
			float y = (position.y / pixelHeight * 2 - 1) * position.z * HalfHeight;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}
	}

	public static class Gizmos
	{
		public struct Shape
		{
			public string kind;
			public Vector3 from;
			public Vector3 to;
			public Color color;

			public override string ToString()
			{
				return string.Format("{0} {1}..{2} {3}", kind, from, to, color);
			}
		}

		/// <summary>
		/// Every shape drawn, in world space: a line's ends, or a cube's two opposite corners.
		/// </summary>
		public static readonly List<Shape> drawn = new List<Shape>();

		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static Color color = Color.white;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
			Add("Cube", center - size / 2, center + size / 2);
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
			Add("WireCube", center - size / 2, center + size / 2);
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Add("Line", from, to);
		}

		private static void Add(string kind, Vector3 from, Vector3 to)
		{
			Shape shape = new Shape();
			shape.kind = kind;
			shape.from = matrix.MultiplyPoint(from);
			shape.to = matrix.MultiplyPoint(to);
			shape.color = color;
			drawn.Add(shape);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
		{
			Gizmos.Shape shape = new Gizmos.Shape();
			shape.kind = "DebugLine";
			shape.from = start;
			shape.to = end;
			shape.color = color;
			Gizmos.drawn.Add(shape);
		}

		public static void DrawRay(Vector3 start, Vector3 dir)
		{
			DrawLine(start, start + dir, Color.white, 0);
		}
	}
}
