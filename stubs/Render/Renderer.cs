// Stand-in for the Unity engine: Renderer and MeshRenderer (hold materials, draw nothing).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] Material[] m_Materials = new Material[0];
		// Materials this renderer made for itself (or was given through material/materials).
		readonly List<Material> own = new List<Material>();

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
	}

	public class MeshRenderer : Renderer { }
}
