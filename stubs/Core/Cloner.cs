// Stand-in for the Unity engine: Instantiate's copy of an object hierarchy through its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Instantiate rebuilds the hierarchy in two passes: copyTree makes fresh objects and
	/// components, then each component's public and [SerializeField] fields are copied, with
	/// references into the hierarchy remapped through map. A null field stays null here, whereas
	/// Unity's serializer gives a null serialized class, list or array field a new empty instance.
	/// </summary>
	internal static class Cloner
	{
		static Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static Object clone(Object original)
		{
			GameObject go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
				return original.cloneShallow();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = copyTree(go, null, map);
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component c)
					copyFields(c, kv.Value, map, 0);
			copy.name = go.name + "(Clone)";
			copy.transform.localPosition = go.transform.position;
			copy.transform.localRotation = go.transform.rotation;
			Engine.wakeTree(copy);
			return map[original];
		}

		// New objects and component instances (field initializers run); fields are copied afterwards.
		static GameObject copyTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject c = go.transform is RectTransform ? new GameObject(go.name, typeof(RectTransform)) : new GameObject(go.name);
			c.tag = go.tag;
			c.isStatic = go.isStatic;
			if (!go.activeSelf)
				c.SetActive(false);
			if (parent != null)
				c.transform.SetParent(parent, false);
			map[go] = c;
			map[go.transform] = c.transform;
			foreach (Component comp in go.components)
				if (!(comp is Transform))
					map[comp] = c.attach(comp.GetType());
			foreach (Transform ch in go.transform.children)
				copyTree(ch.gameObject, c.transform, map);
			return c;
		}

		/// <summary>Public and [SerializeField] instance fields, not [NonSerialized], readonly or const.</summary>
		static List<FieldInfo> fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out List<FieldInfo> l))
				return l;
			l = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						l.Add(f);
			return fieldCache[type] = l;
		}

		static void copyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in fields(src.GetType()))
				if (copy(f.GetValue(src), map, depth, out object v))
					f.SetValue(dst, v);
		}

		/// <summary>The serialized copy of a value; false when Unity would not serialize it (the copy keeps its own).</summary>
		static bool copy(object v, Dictionary<Object, Object> map, int depth, out object r)
		{
			r = v;
			if (v == null)
				return true;
			if (v is Object o)
			{
				if (map.TryGetValue(o, out Object m))
					r = m;
				return true;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string)
				return true;
			if (depth > 10)
				return false;
			if (v is Array a && a.Rank == 1)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					if (copy(a.GetValue(i), map, depth + 1, out object e))
						na.SetValue(e, i);
				r = na;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					copy(e, map, depth + 1, out object ne);
					nl.Add(ne);
				}
				r = nl;
				return true;
			}
			// [Serializable] classes and structs of the game or the engine; plain structs (Vector3) are values.
			if (!t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t) || (t.Namespace ?? "").StartsWith("System"))
				return t.IsValueType;
			object d = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			copyFields(v, d, map, depth + 1);
			r = d;
			return true;
		}
	}
}
