// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each component sits in this object's list and in Engine's global lists. attach creates a
	/// component without sending any message, and AddComponent then lets Engine send Awake.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		Transform m_Transform;
		bool m_Active = true;
		internal bool assetRoot;

		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when the tag is not defined
		/// in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool isStatic { get; set; }

		public GameObject() : this("New Game Object") { }

		/// <summary>A RectTransform in the list replaces the Transform.</summary>
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Engine.objects.Add(this);
			m_Transform = (Transform)attach(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t))
					AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_Active; } }
		public bool activeInHierarchy { get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		/// <summary>A prefab asset: no messages, not found, not unloaded.</summary>
		internal bool isAsset { get { return assetRoot || transform.parent != null && transform.parent.gameObject.isAsset; } }

		public void SetActive(bool value)
		{
			if (m_Active == value)
				return;
			bool was = activeInHierarchy;
			m_Active = value;
			Engine.activeChanged(this, was);
		}

		internal Component attach(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.m_GameObject = this;
			components.Add(c);
			Engine.components.Add(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			Component c = attach(componentType);
			Engine.wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		/// <summary>This object and its children, depth first; active ones only unless includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> r = new List<T>();
			if (includeInactive || activeInHierarchy)
				collect(r, includeInactive);
			return r.ToArray();
		}

		void collect<T>(List<T> r, bool includeInactive)
		{
			r.AddRange(GetComponents<T>());
			foreach (Transform ch in transform.children)
				if (includeInactive || ch.gameObject.activeSelf)
					ch.gameObject.collect(r, includeInactive);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		/// <summary>Calls the method on every component (any visibility), with the argument if it takes one.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// When no component has the method, nothing happens here, whereas Unity's default
			// RequireReceiver option logs an error.
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = Engine.method(c.GetType(), methodName);
				if (m != null && !c.destroyed)
					Engine.invoke(m, c, value);
			}
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<MeshFilter>().sharedMesh = PrimitiveMeshes.Create(type);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
			switch (type)
			{
				case PrimitiveType.Cube: go.AddComponent<BoxCollider>(); break;
				case PrimitiveType.Sphere: go.AddComponent<SphereCollider>(); break;
				case PrimitiveType.Capsule:
				case PrimitiveType.Cylinder: go.AddComponent<CapsuleCollider>(); break;
				default: go.AddComponent<MeshCollider>(); break;
			}
			return go;
		}
	}
}
