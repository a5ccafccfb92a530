// Stand-in for the Unity engine: MeshFilter.
namespace UnityEngine
{
	public class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		Mesh own;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		// The first read copies the shared mesh and keeps the copy for this filter, as Unity does.
		public Mesh mesh
		{
			get {
				if (m_Mesh != null && (own == null || own != m_Mesh)) {
					own = Instantiate(m_Mesh);
					own.name = m_Mesh.name + " Instance";
					m_Mesh = own;
				}
				return m_Mesh;
			}
		}
	}
}
