using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in and the game keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a new program would (fresh save folder, fresh game statics), through the
/// host's scenes and commands, and captures what it prints.
/// </summary>
public class TestHost : IDisposable
{
	public readonly string dataDir = Path.Combine(Path.GetTempPath(), "cargame-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	public TestHost(string scene = "CarPresentation")
	{
		Directory.CreateDirectory(dataDir);
		Console.SetOut(output);
		start(scene);
	}

	/// <summary>
	/// Quits and starts the program again on the same save folder.
	/// </summary>
	public void start(string scene)
	{
		EngineHost.Reset();
		EngineHost.SetPersistentDataPath(dataDir);
		resetGameStatics();
		Scenes.registerAll();
		Commands.start(scene);
	}

	static Dictionary<FieldInfo, object> initialStatics;

	/// <summary>
	/// Puts every static field of the game back to the value it had when the program started;
	/// a list starts empty again.
	/// </summary>
	static void resetGameStatics()
	{
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(CarPresenter).Assembly.GetTypes())
			{
				if (t.IsGenericTypeDefinition)
					continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly)
						initialStatics[f] = f.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> e in initialStatics)
			e.Key.SetValue(null, e.Value is IList && !(e.Value is Array) ? Activator.CreateInstance(e.Value.GetType()) : e.Value);
	}

	/// <summary>
	/// Runs host commands, one a line; returns what they printed.
	/// </summary>
	public string run(params string[] lines)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string l in lines)
			Commands.Run(l);
		return output.GetStringBuilder().ToString(from, output.GetStringBuilder().Length - from);
	}

	public string show()
	{
		return run("show");
	}

	public static GameObject find(string name)
	{
		foreach (GameObject g in EngineHost.SceneObjects())
			if (g.name == name)
				return g;
		return null;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		EngineHost.Reset();
		Advertisement.SetResultForTest(ShowResult.Failed);
		Directory.Delete(dataDir, true);
	}
}
