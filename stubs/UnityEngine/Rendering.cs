// Stand-in for Unity's rendering types (Renderer, MeshFilter, Mesh, Material, Shader, Camera, Gizmos, StaticBatchingUtility): nothing is drawn.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			// Unlike Unity, which returns null for an unknown shader name, every name gives a new
			// Shader.
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Mesh : Object
	{
		private Vector3[] m_Vertices = new Vector3[0];
		private Color[] m_Colors = new Color[0];
		private int[] m_Triangles = new int[0];

		// The getters return copies, as Unity's do.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_Vertices.Clone(); }
			set
			{
				m_Vertices = (Vector3[])value.Clone();
				RecalculateBounds();
			}
		}

		public Color[] colors
		{
			get { return (Color[])m_Colors.Clone(); }
			set { m_Colors = (Color[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])m_Triangles.Clone(); }
			set { m_Triangles = (int[])value.Clone(); }
		}

		public Bounds bounds { get; set; }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices)
			{
				b.Encapsulate(v);
			}
			bounds = b;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		// No per-object copy is made: mesh and sharedMesh are the same.
		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		[SerializeField] private Material m_Material;
		private bool instanced;

		public Material sharedMaterial
		{
			get { return m_Material; }
			set
			{
				m_Material = value;
				instanced = false;
			}
		}

		// The first read copies the shared material, so changes stay on this renderer.
		public Material material
		{
			get
			{
				if (!instanced && m_Material != null)
				{
					m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
					instanced = true;
				}
				return m_Material;
			}
			set { sharedMaterial = value; }
		}

		// World box: the MeshFilter's mesh bounds through the transform, else a unit cube at the
		// transform's position scaled by its lossyScale.
		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				if (filter == null || filter.sharedMesh == null)
				{
					Vector3 s = transform.lossyScale;
					return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
				}
				Bounds local = filter.sharedMesh.bounds;
				Vector3 c = local.center, e = local.extents;
				Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
					b.Encapsulate(transform.TransformPoint(c + corner));
				}
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>
		/// Both sizes are the full screen, whereas Unity's follow the camera's viewport rect.
		/// </summary>
		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.enabled && c.gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}
	}

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// Does nothing, whereas Unity merges the child meshes for static batching.
		/// </summary>
		public static void Combine(GameObject staticBatchRoot)
		{
		}
	}

	// Records each shape as one line in 'drawn' (positions and sizes already through 'matrix').
	public static class Gizmos
	{
		internal static readonly List<string> drawn = new List<string>();
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawCube(Vector3 center, Vector3 size)
		{
			Record("DrawCube center=" + Point(center) + " size=" + Size(size));
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
			Record("DrawWireCube center=" + Point(center) + " size=" + Size(size));
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
			Record("DrawSphere center=" + Point(center) + " radius=" + Radius(radius));
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
			Record("DrawWireSphere center=" + Point(center) + " radius=" + Radius(radius));
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Record("DrawLine from=" + Point(from) + " to=" + Point(to));
		}

		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale)
		{
			Record("DrawMesh " + MeshText(mesh, position, rotation, scale));
		}

		public static void DrawWireMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale)
		{
			Record("DrawWireMesh " + MeshText(mesh, position, rotation, scale));
		}

		private static string MeshText(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale)
		{
			return "mesh=" + (mesh != null ? mesh.name : "none") + " position=" + Point(position) + " rotation=" + rotation.eulerAngles + " scale=" + Size(scale);
		}

		private static void Record(string line)
		{
			drawn.Add(line + " color=" + color);
		}

		private static string Point(Vector3 p)
		{
			return matrix.MultiplyPoint(p).ToString();
		}

		private static Vector3 Scale()
		{
			return new Vector3(matrix.MultiplyVector(Vector3.right).magnitude, matrix.MultiplyVector(Vector3.up).magnitude, matrix.MultiplyVector(Vector3.forward).magnitude);
		}

		private static string Size(Vector3 size)
		{
			return Vector3.Scale(size, Scale()).ToString();
		}

		private static string Radius(float radius)
		{
			Vector3 s = Scale();
			return (radius * Mathf.Max(s.x, Mathf.Max(s.y, s.z))).ToString("0.0##", CultureInfo.InvariantCulture);
		}
	}
}
