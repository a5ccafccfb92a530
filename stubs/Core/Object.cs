// Stand-in for the Unity engine: Object, the base of every engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastID;
		int id = ++lastID;
		string m_Name;
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }
		public HideFlags hideFlags { get; set; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// A destroyed object compares equal to null, as in Unity.
		static bool alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static implicit operator bool(Object o) { return alive(o); }
		public static bool operator ==(Object a, Object b) { return alive(a) && alive(b) ? ReferenceEquals(a, b) : alive(a) == alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !alive(this); }
		public override int GetHashCode() { return id; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { Engine.destroyLater(obj); }
		public static void DestroyImmediate(Object obj) { Engine.destroyNow(obj); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.clone(original); }

		/// <summary>Copy of a plain object (Material, Mesh): fresh identity, then OnCloned.</summary>
		internal Object cloneShallow()
		{
			Object o = (Object)MemberwiseClone();
			o.id = ++lastID;
			o.name = name + "(Clone)";
			o.OnCloned();
			return o;
		}

		protected virtual void OnCloned() { }

		public static Object FindObjectOfType(Type type) { List<Object> l = find(type, true); return l.Count > 0 ? l[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return find(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }

		// Components of live, active scene objects, in creation order.
		static List<Object> find(Type type, bool first)
		{
			List<Object> r = new List<Object>();
			foreach (Component c in Engine.components)
			{
				if (type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy && !c.gameObject.isAsset)
				{
					r.Add(c);
					if (first)
						break;
				}
			}
			return r;
		}
	}
}
