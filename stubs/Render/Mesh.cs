// Stand-in for the Unity engine: Mesh (data only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		List<int[]> subs = new List<int[]> { new int[0] };
		Bounds box;

		public Mesh() { }

		// Arrays go in and out as copies, as Unity's do.
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Bounds bounds { get { return box; } }

		public int subMeshCount
		{
			get { return subs.Count; }
			set {
				while (subs.Count > value) subs.RemoveAt(subs.Count - 1);
				while (subs.Count < value) subs.Add(new int[0]);
			}
		}
		public int[] triangles { set { subs = new List<int[]> { (int[])value.Clone() }; } }
		public int[] GetTriangles(int submesh) { return (int[])subs[submesh].Clone(); }
		public void SetTriangles(int[] tris, int submesh) { subs[submesh] = (int[])tris.Clone(); }

		// Normals serve only the drawing, which the stand-in does not do.
		public void RecalculateNormals() { }
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { box = new Bounds(); return; }
			box = new Bounds(verts[0], Vector3.zero);
			foreach (var v in verts) box.Encapsulate(v);
		}

		protected override void OnCloned()
		{
			verts = (Vector3[])verts.Clone();
			subs = subs.ConvertAll(s => (int[])s.Clone());
		}
	}
}
