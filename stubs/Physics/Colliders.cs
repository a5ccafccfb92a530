// Stand-in for the Unity engine: the colliders; they hold their shapes and simulate nothing (PhysicsStandIn reads them for triggers).
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>
		/// The Rigidbody on this object or the nearest parent that has one.
		/// </summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent<Rigidbody>();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>
		/// Whether the world point p lies inside this collider's volume.
		/// </summary>
		internal virtual bool holds(Vector3 p) { return false; }

		/// <summary>
		/// World-space bounds of the box c, s in local space.
		/// </summary>
		protected Bounds worldBox(Vector3 c, Vector3 s)
		{
			Bounds b = new Bounds(transform.TransformPoint(c), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(c + Vector3.Scale(s * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1))));
			return b;
		}

		protected bool boxHolds(Vector3 p, Vector3 c, Vector3 s)
		{
			Vector3 d = transform.InverseTransformPoint(p) - c;
			return Mathf.Abs(d.x) <= s.x * 0.5f && Mathf.Abs(d.y) <= s.y * 0.5f && Mathf.Abs(d.z) <= s.z * 0.5f;
		}

		protected float maxScale
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Center;
		[SerializeField] Vector3 m_Size = Vector3.one;
		[SerializeField] bool m_Fitted;

		/// <summary>
		/// As the engine does for a new box: it fits the object's mesh, here when first used.
		/// </summary>
		void fit()
		{
			if (m_Fitted)
				return;
			m_Fitted = true;
			MeshFilter mf = GetComponent<MeshFilter>();
			if (mf != null && mf.sharedMesh != null)
			{
				m_Center = mf.sharedMesh.bounds.center;
				m_Size = mf.sharedMesh.bounds.size;
			}
		}

		public Vector3 center { get { fit(); return m_Center; } set { fit(); m_Center = value; } }
		public Vector3 size { get { fit(); return m_Size; } set { fit(); m_Size = value; } }
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }

		public override Bounds bounds { get { return worldBox(center, size); } }
		internal override bool holds(Vector3 p) { return boxHolds(p, center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * maxScale)); } }
		internal override bool holds(Vector3 p) { return Vector3.Distance(transform.TransformPoint(center), p) <= radius * maxScale; }
	}

	/// <summary>
	/// direction: 0, 1, 2 for the local x, y, z axis. Its volume is taken in local space.
	/// </summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		Vector3 axis { get { return direction == 0 ? Vector3.right : direction == 1 ? Vector3.up : Vector3.forward; } }

		public override Bounds bounds { get { return worldBox(center, Vector3.one * (2f * radius) + axis * Mathf.Max(0f, height - 2f * radius)); } }
	}

	/// <summary>
	/// Without a mesh set, it takes the object's MeshFilter mesh, as the engine does when added.
	/// </summary>
	public class MeshCollider : Collider
	{
		[SerializeField] Mesh m_Mesh;
		public bool convex;

		public Mesh sharedMesh
		{
			get
			{
				if (m_Mesh == null)
				{
					MeshFilter mf = GetComponent<MeshFilter>();
					if (mf != null)
						m_Mesh = mf.sharedMesh;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}

		public override Bounds bounds { get { Mesh m = sharedMesh; return m != null ? worldBox(m.bounds.center, m.bounds.size) : base.bounds; } }
	}

	public struct JointSpring
	{
		public float spring;
	}

	/// <summary>
	/// Holds the wheel's settings; it stands on the ground and turns as its Rigidbody moves.
	/// </summary>
	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float mass = 20f;
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public float wheelDampingRate = 0.25f;
		public JointSpring suspensionSpring = new JointSpring { spring = 35000f };
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;

		/// <summary>
		/// The wheel's forward direction: the object's, turned by steerAngle about its up axis.
		/// </summary>
		Quaternion steered { get { return transform.rotation * Quaternion.Euler(0f, steerAngle, 0f); } }

		/// <summary>
		/// Revolutions per minute from the Rigidbody's speed along the wheel's forward direction.
		/// </summary>
		public float rpm
		{
			get
			{
				Rigidbody rb = attachedRigidbody;
				return rb == null ? 0f : Vector3.Dot(rb.velocity, steered * Vector3.forward) / (2f * Mathf.PI * radius) * 60f;
			}
		}

		public void ConfigureVehicleSubsteps(float speedThreshold, int stepsBelowThreshold, int stepsAboveThreshold) { }

		public void GetWorldPose(out Vector3 pos, out Quaternion quat)
		{
			pos = transform.TransformPoint(center);
			quat = steered;
		}

		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * maxScale)); } }
	}
}
