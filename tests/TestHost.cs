using System;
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
		Advertisement.SetResultForTest(ShowResult.Failed);
		resetGameStatics();
		Scenes.registerAll();
		Commands.start(scene);
	}

	static void resetGameStatics()
	{
		foreach (Type t in typeof(CarPresenter).Assembly.GetTypes())
		{
			if (t.IsGenericTypeDefinition)
				continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
			if (t.TypeInitializer != null)
				t.TypeInitializer.Invoke(null, null);
		}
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
		Directory.Delete(dataDir, true);
		string oldSave = dataDir + "DataFile.dat";
		if (File.Exists(oldSave))
			File.Delete(oldSave);
	}
}
