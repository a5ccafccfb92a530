// Stand-in for the Unity engine: Renderer and MeshRenderer (hold materials, draw nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material[] m_Materials = new Material[0];
		// Materials this renderer made for itself (or was given through material/materials).
		readonly List<Material> own = new List<Material>();

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set {
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); }
		}

		Material instanceOf(int i)
		{
			Material m = m_Materials[i];
			if (m != null && !own.Contains(m)) {
				Material c = Instantiate(m);
				c.name = m.name + " (Instance)";
				m_Materials[i] = c;
				own.Add(c);
			}
			return m_Materials[i];
		}
		// The first read instantiates the shared material(s) for this renderer alone, as Unity does.
		public Material material
		{
			get { return m_Materials.Length > 0 ? instanceOf(0) : null; }
			set { sharedMaterial = value; own.Add(value); }
		}
		public Material[] materials
		{
			get { for (int i = 0; i < m_Materials.Length; i++) instanceOf(i); return sharedMaterials; }
			set { sharedMaterials = value; own.AddRange(value); }
		}

		// World-space box around the mesh of this object's MeshFilter.
		public Bounds bounds
		{
			get {
				MeshFilter mf = GetComponent<MeshFilter>();
				if (mf == null || mf.sharedMesh == null) return new Bounds(transform.position, Vector3.zero);
				Bounds b = mf.sharedMesh.bounds, w = new Bounds(transform.TransformPoint(b.min), Vector3.zero);
				for (int i = 0; i < 8; i++)
					w.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z)));
				return w;
			}
		}
	}

	public class MeshRenderer : Renderer { }
}
