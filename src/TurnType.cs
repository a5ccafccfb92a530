/// <summary>
/// Turn kinds; None is the zero value and so the default.
/// </summary>
public enum TurnType 
{
	None,
	Straight,
	Left,
	Right
}
