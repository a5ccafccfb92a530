// Stand-in for the Unity engine: collision data and the once-a-fixed-step trigger check.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct ContactPoint
	{
		public ContactPoint(Vector3 point) { this.point = point; }

		public Vector3 point { get; }
	}

	/// <summary>
	/// What OnCollisionEnter gets; the host makes it.
	/// </summary>
	public class Collision
	{
		public Collision(Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
		}

		public Vector3 relativeVelocity { get; }
		public ContactPoint[] contacts { get; }
	}

	/// <summary>
	/// Once a fixed step: a trigger collider whose volume holds the position of a non-trigger collider on
	/// a Rigidbody gets OnTriggerEnter, and so does the other side (its object and its Rigidbody's);
	/// OnTriggerExit when it leaves. Pairs with a destroyed collider end silently.
	/// </summary>
	internal static class PhysicsStandIn
	{
		static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		internal static void FixedStep()
		{
			List<Collider> triggers = new List<Collider>(), bodies = new List<Collider>();
			foreach (GameObject g in EngineHost.SceneObjects())
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (Collider c in g.GetComponents<Collider>())
				{
					if (!c.enabled)
						continue;
					if (c.isTrigger)
						triggers.Add(c);
					else if (!(c is WheelCollider) && c.attachedRigidbody != null)
						bodies.Add(c);
				}
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>(), left = new List<(Collider, Collider)>();
			foreach (Collider t in triggers)
				foreach (Collider b in bodies)
					if (t.attachedRigidbody != b.attachedRigidbody && t.holds(b.transform.position) && now.Add((t, b)) && !pairs.Contains((t, b)))
						entered.Add((t, b));
			foreach ((Collider, Collider) p in pairs)
				if (!now.Contains(p))
					left.Add(p);
			pairs = now;
			foreach ((Collider t, Collider b) in left)
				send("OnTriggerExit", t, b);
			foreach ((Collider t, Collider b) in entered)
				send("OnTriggerEnter", t, b);
		}

		static void send(string message, Collider trigger, Collider other)
		{
			if (trigger == null || other == null)
				return;
			trigger.gameObject.SendMessage(message, other);
			other.gameObject.SendMessage(message, trigger);
			Rigidbody rb = other.attachedRigidbody;
			if (rb != null && rb.gameObject != other.gameObject)
				rb.gameObject.SendMessage(message, trigger);
		}
	}
}
