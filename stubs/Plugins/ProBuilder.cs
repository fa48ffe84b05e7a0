// Stand-in for the ProBuilder 2 plug-in (pb_Object, pb_Face, pb_ShapeGenerator): builds real grid
// planes and their meshes; each face keeps its material and colour so they can be read back.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ProBuilder2.Common
{
	public enum Axis { Right, Left, Up, Down, Forward, Backward }

	[Serializable]
	public class pb_Face
	{
		public int[] indices;			// two triangles
		public int[] distinctIndices;	// the quad's four vertices
		public Material material;
		public Color color = Color.white;
	}

	public static class pb_Constant
	{
		static Material defaultMaterial;

		public static Material DefaultMaterial
		{
			get
			{
				if (defaultMaterial == null)
					defaultMaterial = new Material(Shader.Find("Diffuse")) { name = "Default_Prototype" };
				return defaultMaterial;
			}
		}
	}

	public class pb_Object : MonoBehaviour
	{
		public pb_Face[] faces;
		public Vector3[] vertices;	// local space, shared by neighbouring faces

		public void SetFaceMaterial(pb_Face[] faces, Material material)
		{
			foreach (pb_Face face in faces)
				face.material = material;
		}

		public void SetFaceColor(pb_Face face, Color color)
		{
			face.color = color;
		}

		// Builds the MeshFilter's mesh with four vertices of its own per face, so each face can have
		// its own colour.
		public void ToMesh()
		{
			List<Vector3> meshVertices = new List<Vector3>();
			List<int> triangles = new List<int>();
			foreach (pb_Face face in faces)
			{
				int start = meshVertices.Count;
				foreach (int index in face.distinctIndices)
					meshVertices.Add(vertices[index]);
				foreach (int index in face.indices)
					triangles.Add(start + Array.IndexOf(face.distinctIndices, index));
			}
			Mesh mesh = new Mesh();
			mesh.name = name;
			mesh.vertices = meshVertices.ToArray();
			mesh.triangles = triangles.ToArray();
			GetComponent<MeshFilter>().sharedMesh = mesh;
			if (faces.Length > 0)
				GetComponent<MeshRenderer>().sharedMaterial = faces[0].material;
			RefreshColors();
		}

		public void Refresh()
		{
			Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
			mesh.RecalculateBounds();
		}

		public void RefreshColors()
		{
			List<Color> colors = new List<Color>();
			foreach (pb_Face face in faces)
				foreach (int index in face.distinctIndices)
					colors.Add(face.color);
			GetComponent<MeshFilter>().sharedMesh.colors = colors.ToArray();
		}
	}
}

namespace ProBuilder2.MeshOperations
{
	using ProBuilder2.Common;

	public static class pb_ShapeGenerator
	{
		// A width x height grid centred on the origin, facing the axis: (widthSegments + 1) x
		// (heightSegments + 1) vertices and one quad face per cell. Smoothing is not modelled.
		public static pb_Object PlaneGenerator(float width, float height, int widthSegments, int heightSegments, Axis axis, bool smooth)
		{
			Vector3[] normals = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
			Vector3 normal = normals[(int)axis];
			Vector3 u = normal.x != 0 ? Vector3.forward : Vector3.right;
			Vector3 v = normal.y != 0 ? Vector3.forward : Vector3.up;
			// Faces are wound clockwise seen from the normal's side, as Unity draws them.
			bool flip = Vector3.Dot(Vector3.Cross(v, u), normal) < 0;

			int columns = widthSegments + 1;
			Vector3[] vertices = new Vector3[columns * (heightSegments + 1)];
			for (int j = 0; j <= heightSegments; j++)
				for (int i = 0; i < columns; i++)
					vertices[j * columns + i] = u * (width * ((float)i / widthSegments - 0.5f)) + v * (height * ((float)j / heightSegments - 0.5f));

			pb_Face[] faces = new pb_Face[widthSegments * heightSegments];
			for (int j = 0; j < heightSegments; j++)
				for (int i = 0; i < widthSegments; i++)
				{
					int a = j * columns + i, b = a + 1, c = a + columns, d = c + 1;
					pb_Face face = new pb_Face();
					face.distinctIndices = new int[] { a, b, c, d };
					face.indices = flip ? new int[] { a, b, c, b, d, c } : new int[] { a, c, b, b, c, d };
					faces[j * widthSegments + i] = face;
				}

			GameObject go = new GameObject("Plane");
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			pb_Object pb = go.AddComponent<pb_Object>();
			pb.vertices = vertices;
			pb.faces = faces;
			return pb;
		}
	}
}
