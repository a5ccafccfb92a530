/// <summary>
/// Three test car modes; NoCollision is the zero value and default.
/// </summary>
public enum TestCarMode 
{
	NoCollision,
	Collision,
	Physics
}
