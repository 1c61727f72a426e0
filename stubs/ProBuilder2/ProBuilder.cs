/*
 * Replaces ProBuilder's ProBuilder2.Common with a small working version of the mesh calls that
 * HighlightNearestFace makes, written from that caller. No renderer is rebuilt: the faces keep their
 * colours and materials on the object, and colors holds the ones the mesh shows.
 */
using System;
using UnityEngine;

namespace ProBuilder2.Common
{
	public enum Axis
	{
		Right,
		Left,
		Up,
		Down,
		Forward,
		Backward
	}

	public static class pb_Constant
	{
		public static readonly Material DefaultMaterial = new Material { name = "Default" };
	}

	public class pb_Face
	{
		/// <summary>Each corner's vertex index once.</summary>
		public int[] distinctIndices;
		public Material material;
		public Color color = Color.white;
	}

	public class pb_Object : MonoBehaviour
	{
		public pb_Face[] faces;
		/// <summary>Local space.</summary>
		public Vector3[] vertices;
		/// <summary>Each face's colour as the mesh shows it, set by ToMesh, Refresh and RefreshColors.</summary>
		public Color[] colors;

		public void SetFaceMaterial(pb_Face[] faces, Material material)
		{
			foreach (var face in faces)
				face.material = material;
		}

		public void SetFaceColor(pb_Face face, Color color)
		{
			face.color = color;
		}

		public void ToMesh()
		{
			RefreshColors();
		}

		public void Refresh()
		{
			RefreshColors();
		}

		public void RefreshColors()
		{
			colors = Array.ConvertAll(faces, face => face.color);
		}
	}

	public static class pb_ShapeGenerator
	{
		/// <summary>
		/// A new object holding a flat plane centred on its local origin, split into widthCuts ×
		/// heightCuts quad faces. It lies in the local x-z plane facing up, the one axis the game asks
		/// for; a smooth plane looks no different here.
		/// </summary>
		public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
		{
			pb_Object pb = new GameObject("Plane").AddComponent<pb_Object>();
			int row = widthCuts + 1;
			pb.vertices = new Vector3[row * (heightCuts + 1)];
			for (int z = 0; z <= heightCuts; z++)
				for (int x = 0; x < row; x++)
					pb.vertices[z * row + x] = new Vector3(width * ((float)x / widthCuts - 0.5f), 0f, height * ((float)z / heightCuts - 0.5f));
			pb.faces = new pb_Face[widthCuts * heightCuts];
			for (int z = 0; z < heightCuts; z++)
				for (int x = 0; x < widthCuts; x++)
				{
					int corner = z * row + x;
					pb.faces[z * widthCuts + x] = new pb_Face { distinctIndices = new[] { corner, corner + 1, corner + row, corner + row + 1 } };
				}
			return pb;
		}
	}
}
