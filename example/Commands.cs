using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns typed commands into what a player (or the editor) does. Every command but show and
/// inspect is followed by one frame.
/// </summary>
public static class Commands
{
	const BindingFlags anyMember = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	/// <summary>
	/// Loads the first scene and runs the frames that bring in its modules.
	/// </summary>
	public static void start(string scene)
	{
		SceneManager.LoadScene(scene);
		EngineHost.Frames(30);
	}

	/// <summary>
	/// Runs one command line; false for quit.
	/// </summary>
	public static bool Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return true;
		try
		{
			switch (w[0])
			{
				case "quit":
					return false;
				case "show":
					show();
					return true;
				case "inspect":
					inspect(rest(w, 1));
					return true;
				case "click":
					click(rest(w, 1));
					break;
				case "down":
				case "up":
					pointer(rest(w, 1), w[0] == "down" ? "OnPointerDown" : "OnPointerUp");
					break;
				case "mouse":
					EngineHost.mousePosition = new Vector3(num(w[1]), num(w[2]), 0);
					break;
				case "type":
					find(w[1]).GetComponent<InputField>().text = rest(w, 2);
					break;
				case "pick":
					find(rest(w, 1, 1)).GetComponent<Dropdown>().value = int.Parse(w[w.Length - 1]);
					break;
				case "key":
					hold(w[1], 1);
					return true;
				case "hold":
					hold(w[1], int.Parse(w[2]));
					return true;
				case "frames":
					EngineHost.Frames(int.Parse(w[1]) - 1);
					break;
				case "wait":
					EngineHost.Frames((int)Math.Ceiling(num(w[1]) / 0.02f) - 1);
					break;
				case "move":
					move(w);
					break;
				case "collide":
					collide(find(w[1]), new Vector3(num(w[2]), num(w[3]), num(w[4])));
					break;
				case "inspector":
					inspector(find(w[1]), w[2]);
					break;
				default:
					Console.WriteLine("unknown command: " + w[0]);
					return true;
			}
		}
		catch (Exception e) when (e is CommandException || e is FormatException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("error: " + (e is CommandException ? e.Message : "bad arguments for " + w[0]));
			return true;
		}
		catch (Exception e)
		{
			// As the engine does, an exception in the game's code is logged and the game goes on.
			Console.WriteLine("exception: " + (e is TargetInvocationException ? e.InnerException : e));
		}
		EngineHost.Frame();
		return true;
	}

	class CommandException : Exception
	{
		public CommandException(string message) : base(message) { }
	}

	static string rest(string[] w, int from, int dropLast = 0)
	{
		return string.Join(" ", w, from, w.Length - from - dropLast);
	}

	static float num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An object by its name, or by the text it shows (its own or a direct child's Text); active
	/// ones first.
	/// </summary>
	static GameObject find(string name)
	{
		GameObject inactive = null;
		foreach (GameObject g in EngineHost.SceneObjects())
		{
			if (g.name != name && label(g) != name)
				continue;
			if (g.activeInHierarchy)
				return g;
			if (inactive == null)
				inactive = g;
		}
		if (inactive == null)
			throw new CommandException("no object " + name);
		return inactive;
	}

	static string label(GameObject g)
	{
		Text t = g.GetComponent<Text>();
		for (int i = 0; t == null && i < g.transform.childCount; i++)
			t = g.transform.GetChild(i).GetComponent<Text>();
		return t != null ? t.text : null;
	}

	static void click(string name)
	{
		foreach (GameObject g in EngineHost.SceneObjects())
		{
			Button b = g.GetComponent<Button>();
			if (b != null && b.enabled && b.interactable && g.activeInHierarchy && (g.name == name || label(g) == name))
			{
				b.onClick.Invoke();
				return;
			}
		}
		throw new CommandException("no active button " + name);
	}

	static void pointer(string name, string message)
	{
		PointerEventData data = new PointerEventData();
		foreach (MonoBehaviour c in find(name).GetComponents<MonoBehaviour>())
		{
			MethodInfo m = c.GetType().GetMethod(message, anyMember);
			if (m != null)
				m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { data } : null);
		}
	}

	static void hold(string key, int frames)
	{
		KeyCode k;
		if (!Enum.TryParse(key, out k))
			throw new CommandException("no key " + key);
		EngineHost.SetKey(k, true);
		EngineHost.Frames(frames);
		EngineHost.SetKey(k, false);
	}

	static void move(string[] w)
	{
		GameObject g = find(w[1]);
		g.transform.position = new Vector3(num(w[2]), num(w[3]), num(w[4]));
		Rigidbody rb = g.GetComponent<Rigidbody>();
		if (rb != null && w.Length >= 8)
			rb.velocity = new Vector3(num(w[5]), num(w[6]), num(w[7]));
	}

	/// <summary>
	/// What the physics engine reports when the object's front hits something at that relative
	/// velocity: the contact lies on its collider's front face.
	/// </summary>
	static void collide(GameObject g, Vector3 relativeVelocity)
	{
		Collider own = g.GetComponentInChildren<Collider>();
		Vector3 point = g.transform.position + g.transform.forward * (own != null ? own.bounds.extents.z : 1f);
		ContactPoint[] contacts = { new ContactPoint(point) };
		g.SendMessage("OnCollisionEnter", new Collision(relativeVelocity, contacts));
	}

	/// <summary>
	/// Presses an [InspectorButton] field, as the editor's inspector does: calls the method it names.
	/// </summary>
	static void inspector(GameObject g, string field)
	{
		foreach (Component c in g.GetComponents<Component>())
		{
			FieldInfo f = c.GetType().GetField(field, anyMember);
			InspectorButtonAttribute a = f != null ? f.GetCustomAttribute<InspectorButtonAttribute>() : null;
			if (a != null)
			{
				c.GetType().GetMethod(a.MethodName, anyMember).Invoke(c, null);
				return;
			}
		}
		throw new CommandException("no inspector button " + field + " on " + g.name);
	}

	static void show()
	{
		foreach (GameObject g in EngineHost.SceneObjects())
		{
			Text t = g.GetComponent<Text>();
			if (t != null && t.enabled && g.activeInHierarchy)
				Console.WriteLine(g.name + ": " + t.text);
		}
	}

	static void inspect(string name)
	{
		GameObject g = find(name);
		Console.WriteLine(g.name + (g.activeInHierarchy ? "" : " (inactive)") + (g.isStatic ? " (static)" : "") + " at " + g.transform.position);
		foreach (Component c in g.GetComponents<Component>())
		{
			Console.WriteLine("  " + c.GetType().Name);
			foreach (MemberInfo m in c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
			{
				object v;
				if (m is FieldInfo f)
					v = f.GetValue(c);
				else if (m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0 && !engineBase(p.DeclaringType) && !copiesOnRead(p.Name))
					v = p.GetValue(c);
				else
					continue;
				Console.WriteLine("    " + m.Name + " = " + format(v));
			}
		}
	}

	static bool engineBase(Type t)
	{
		return t == typeof(UnityEngine.Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour);
	}

	/// <summary>
	/// Reading these makes a copy for the object, as in the engine, so inspect leaves them alone.
	/// </summary>
	static bool copiesOnRead(string property)
	{
		return property == "material" || property == "materials" || property == "mesh";
	}

	static string format(object v)
	{
		// A mesh shows its bounds, so that a dent can be seen.
		if (v is Mesh m)
			return m != null ? m.name + " (" + m.bounds + ")" : "null";
		if (v is UnityEngine.Object o)
			return o != null ? o.name : "null";
		if (v is IList list)
		{
			string s = "";
			for (int i = 0; i < list.Count && i < 12; i++)
				s += (i > 0 ? ", " : "") + format(list[i]);
			return "[" + s + (list.Count > 12 ? ", ..." : "") + "] (" + list.Count + ")";
		}
		return v == null ? "null" : v.ToString();
	}
}
