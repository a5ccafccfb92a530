/// <summary>
/// Customisation sections, Colors being zero and None the last value.
/// </summary>
public enum MenuState 
{
	Colors,
	Wheels,
	Hydraulics,
	Spoilers,
	Windows,
	Vinyls,
	Plates,
	None
}
