// Stand-in for the Unity engine: the player loop, messages, destruction and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Each frame runs the queued scene loads, then Start, one FixedUpdate pass with the physics
	/// step, Update, coroutines, LateUpdate and the pending destroys. Here FixedUpdate runs exactly
	/// once per frame while timeScale is above zero, whereas Unity runs as many fixed steps as the
	/// elapsed time needs. OnEnable and OnDisable are never sent here.
	/// </summary>
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();    // live, creation order (scene + assets)
		internal static List<Component> components = new List<Component>();  // live, creation order
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> toDestroy = new List<Object>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<KeyValuePair<string, LoadSceneMode>> loads = new List<KeyValuePair<string, LoadSceneMode>>();
		internal static int building;   // > 0 while a scene builder runs: Awake waits
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>The most derived declaration of a message (any visibility, at most one parameter).</summary>
		internal static MethodInfo method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m))
				return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1)
					{
						m = mi;
						break;
					}
			return methods[(type, name)] = m;
		}

		internal static object invoke(MethodInfo m, object target, object arg)
		{
			return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { arg }, null);
		}

		/// <summary>As the engine does, an exception in a message is logged and the frame goes on.</summary>
		static object call(Component c, string name)
		{
			MethodInfo m = method(c.GetType(), name);
			try
			{
				return m == null ? null : invoke(m, c, null);
			}
			catch (Exception e)
			{
				Debug.Log("exception in " + c.GetType().Name + "." + name + ": " + e);
				return null;
			}
		}

		// ---- Awake and activation ----

		internal static void wake(Component c)
		{
			if (c.awoken || c.destroyed || building > 0 || !c.gameObject.activeInHierarchy || c.gameObject.isAsset)
				return;
			c.awoken = true;
			call(c, "Awake");
		}

		internal static void wakeTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				wake(c);
			foreach (Transform ch in go.transform.children.ToArray())
				wakeTree(ch.gameObject);
		}

		internal static void activeChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (now && !was)
				wakeTree(go);
			else if (was && !now)
				stopDeadCoroutines();
		}

		// ---- Destruction ----

		internal static void destroyLater(Object o)
		{
			if (o && !toDestroy.Contains(o))
				toDestroy.Add(o);
		}

		/// <summary>OnDestroy for each component that woke; a GameObject takes its children along.</summary>
		internal static void destroyNow(Object o)
		{
			if (!o)
				return;
			if (o is GameObject go)
			{
				go.transform.detach();
				destroyTree(go);
			}
			else if (o is Component c)
				destroyComponent(c);
			else
				o.destroyed = true;
			stopDeadCoroutines();
		}

		static void destroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (!(c is Transform))
					destroyComponent(c);
			foreach (Transform ch in go.transform.children.ToArray())
				if (ch.gameObject)
					destroyTree(ch.gameObject);
			destroyComponent(go.transform);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void destroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			if (c.awoken)
				call(c, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			components.Remove(c);
		}

		// ---- Coroutines ----

		internal static Coroutine startCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			step(co);
			return co;
		}

		static void step(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.Log("exception in a coroutine of " + co.owner.GetType().Name + ": " + e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				return;
			}
			co.wait = co.routine.Current;
			co.frame = Time.frameCount;
		}

		static void stopDeadCoroutines()
		{
			foreach (Coroutine co in coroutines)
				if (!co.owner || !co.owner.gameObject.activeInHierarchy)
					co.done = true;
		}

		/// <summary>After Update: what waits for another coroutine once it is done, the rest a frame after it yielded.</summary>
		static void resume()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
					continue;
				// Any yielded value other than a Coroutine, a timed wait included, resumes on the
				// next frame here. Unity instead holds WaitForSeconds, WaitForFixedUpdate and
				// WaitForEndOfFrame until their moment.
				if (co.wait is Coroutine inner ? inner.done : Time.frameCount > co.frame)
					step(co);
			}
			coroutines.RemoveAll(co => co.done);
		}

		// ---- The frame ----

		static void each(string message)
		{
			foreach (Component c in components.ToArray())
				if (c.started && !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy)
					call(c, message);
		}

		internal static void frame()
		{
			Time.frameCount++;
			Time.deltaTime = Time.step * Time.timeScale;
			Time.realtimeSinceStartup += Time.step;

			runLoads();
			foreach (Component c in components.ToArray())
			{
				if (c.awoken && !c.started && !c.destroyed && (!(c is Behaviour b) || b.enabled) && c.gameObject.activeInHierarchy)
				{
					c.started = true;
					if (call(c, "Start") is IEnumerator e)
						startCoroutine((MonoBehaviour)c, e);
				}
			}
			if (Time.timeScale > 0f)
			{
				float dt = Time.deltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				each("FixedUpdate");
				PhysicsStandIn.FixedStep();
				Time.deltaTime = dt;
			}
			each("Update");
			resume();
			each("LateUpdate");
			while (toDestroy.Count > 0)
			{
				Object[] l = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in l)
					destroyNow(o);
			}
			Input.down.Clear();
		}

		/// <summary>Loads asked for before this frame: Single unloads the scene objects, then the builder runs.</summary>
		static void runLoads()
		{
			KeyValuePair<string, LoadSceneMode>[] l = loads.ToArray();
			loads.Clear();
			foreach (KeyValuePair<string, LoadSceneMode> load in l)
			{
				if (load.Value == LoadSceneMode.Single)
					foreach (GameObject go in objects.ToArray())
						if (go && go.transform.parent == null && !go.isAsset)
							destroyNow(go);
				building++;
				try { scenes[load.Key](); }
				finally { building--; }
				foreach (Component c in components.ToArray())
					wake(c);
			}
		}

		internal static void reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null)
					destroyNow(go);
			loads.Clear();
			toDestroy.Clear();
			objects.Clear();
			components.Clear();
			coroutines.Clear();
			building = 0;
			Input.held.Clear();
			Input.down.Clear();
			Input.mousePosition = Vector3.zero;
			Time.timeScale = 1f;
			Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.frameCount = 0;
		}
	}
}
