using System;

/// <summary>
/// The host: plays the engine's part. It starts the stand-in player with a scene (CarPresentation
/// unless one is given) and turns the commands on standard input into what a player does.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.registerAll();
		Commands.start(args.Length > 0 ? args[0] : "CarPresentation");

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Commands.Run(line))
				break;
		}
	}
}
