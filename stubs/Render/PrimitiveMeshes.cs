// Stand-in for the Unity engine: the primitive shapes, as small placeholder meshes.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public static class PrimitiveMeshes
	{
		public static Mesh Create(PrimitiveType t)
		{
			var v = new List<Vector3>();
			var tri = new List<int>();
			switch (t) {
			case PrimitiveType.Cube:
				// Six faces of four vertices each, so every face keeps its own normal.
				Vector3[] n = { Vector3.right, Vector3.left, Vector3.up, Vector3.down, Vector3.forward, Vector3.back };
				foreach (Vector3 f in n) {
					Vector3 a = new Vector3(f.y, f.z, f.x), b = Vector3.Cross(f, a);
					quad(v, tri, f * 0.5f, a * 0.5f, b * 0.5f);
				}
				break;
			case PrimitiveType.Plane:
				quad(v, tri, Vector3.zero, new Vector3(0f, 0f, 5f), new Vector3(5f, 0f, 0f));
				break;
			case PrimitiveType.Quad:
				quad(v, tri, Vector3.zero, new Vector3(0f, 0.5f, 0f), new Vector3(0.5f, 0f, 0f));
				break;
			default:
				// Sphere, capsule, cylinder: a coarse ring shape around y (8 sides, 5 rings).
				float h = t == PrimitiveType.Sphere ? 0.5f : 1f;
				for (int r = 0; r <= 4; r++) {
					float y = Mathf.Cos(r * Mathf.PI / 4f), rad = t == PrimitiveType.Cylinder && r > 0 && r < 4 ? 0.5f : Mathf.Sin(r * Mathf.PI / 4f) * 0.5f;
					for (int s = 0; s < 8; s++)
						v.Add(new Vector3(Mathf.Cos(s * Mathf.PI / 4f) * rad, y * h, Mathf.Sin(s * Mathf.PI / 4f) * rad));
				}
				for (int r = 0; r < 4; r++)
					for (int s = 0; s < 8; s++) {
						int a = r * 8 + s, b = r * 8 + (s + 1) % 8;
						tri.AddRange(new[] { a, b, a + 8, b, b + 8, a + 8 });
					}
				break;
			}
			var m = new Mesh();
			m.name = t.ToString();
			m.vertices = v.ToArray();
			m.triangles = tri.ToArray();
			m.RecalculateNormals();
			m.RecalculateBounds();
			return m;
		}

		// A square of four vertices around c spanned by a and b, two triangles facing a x b (clockwise, as Unity's front faces).
		static void quad(List<Vector3> v, List<int> tri, Vector3 c, Vector3 a, Vector3 b)
		{
			int i = v.Count;
			v.Add(c - a - b); v.Add(c + a - b); v.Add(c + a + b); v.Add(c - a + b);
			tri.AddRange(new[] { i, i + 1, i + 2, i, i + 2, i + 3 });
		}
	}
}
