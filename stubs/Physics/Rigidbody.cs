// Stand-in for the Unity engine: Rigidbody and joints; they hold their values and simulate nothing.
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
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

		public Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { }
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) { }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public float breakForce = Mathf.Infinity;
		public float breakTorque = Mathf.Infinity;
	}

	public class FixedJoint : Joint { }
}
