/// <summary>
/// Registers the content of every scene the game loads by name.
/// </summary>
public static class Scenes
{
	public static void registerAll()
	{
		MenuScenes.register();
		DrivingScenes.register();
	}
}
