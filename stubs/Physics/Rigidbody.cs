// Stand-in for the Unity engine: Rigidbody and joints; they hold their values and simulate nothing.
namespace UnityEngine
{
	public enum ForceMode { Force = 0 }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 velocity;
		public bool isKinematic;
		[SerializeField] Vector3 m_CenterOfMass;
		[SerializeField] bool m_CenterOfMassSet;

		/// <summary>
		/// Until set, the local centre of its non-trigger colliders' bounds, as the engine computes it.
		/// </summary>
		public Vector3 centerOfMass
		{
			get
			{
				if (m_CenterOfMassSet)
					return m_CenterOfMass;
				bool any = false;
				Bounds b = new Bounds();
				foreach (Collider c in GetComponentsInChildren<Collider>())
				{
					if (c.isTrigger || !c.enabled)
						continue;
					if (any)
						b.Encapsulate(c.bounds);
					else
						b = c.bounds;
					any = true;
				}
				return any ? transform.InverseTransformPoint(b.center) : Vector3.zero;
			}
			set
			{
				m_CenterOfMass = value;
				m_CenterOfMassSet = true;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
	}

	public class Joint : Component
	{
		public float breakForce = Mathf.Infinity;
	}

	public class FixedJoint : Joint { }
}
