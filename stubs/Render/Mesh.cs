// Stand-in for the Unity engine: Mesh (data only, nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		List<int[]> subs = new List<int[]> { new int[0] };
		Bounds box;

		public Mesh() { }

		// Arrays go in and out as copies, as Unity's do.
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])norms.Clone(); } set { norms = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public int vertexCount { get { return verts.Length; } }
		public Bounds bounds { get { return box; } set { box = value; } }

		public int subMeshCount
		{
			get { return subs.Count; }
			set {
				while (subs.Count > value) subs.RemoveAt(subs.Count - 1);
				while (subs.Count < value) subs.Add(new int[0]);
			}
		}
		public int[] triangles
		{
			get { var all = new List<int>(); foreach (var s in subs) all.AddRange(s); return all.ToArray(); }
			set { subs = new List<int[]> { (int[])value.Clone() }; }
		}
		public int[] GetTriangles(int submesh) { return (int[])subs[submesh].Clone(); }
		public void SetTriangles(int[] tris, int submesh) { subs[submesh] = (int[])tris.Clone(); }

		public void Clear()
		{
			verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0];
			subs = new List<int[]> { new int[0] }; box = new Bounds();
		}

		// Face normals (area weighted) summed per vertex, then normalized.
		public void RecalculateNormals()
		{
			var n = new Vector3[verts.Length];
			foreach (var t in subs)
				for (int i = 0; i + 2 < t.Length; i += 3) {
					Vector3 f = Vector3.Cross(verts[t[i + 1]] - verts[t[i]], verts[t[i + 2]] - verts[t[i]]);
					n[t[i]] += f; n[t[i + 1]] += f; n[t[i + 2]] += f;
				}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { box = new Bounds(); return; }
			box = new Bounds(verts[0], Vector3.zero);
			foreach (var v in verts) box.Encapsulate(v);
		}

		protected override void OnCloned()
		{
			verts = (Vector3[])verts.Clone(); norms = (Vector3[])norms.Clone(); uvs = (Vector2[])uvs.Clone();
			subs = subs.ConvertAll(s => (int[])s.Clone());
		}
	}
}
