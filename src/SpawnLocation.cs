/// <summary>
/// Spawn locations; None is the zero value and so the default.
/// </summary>
public enum SpawnLocation 
{
	None,
	Beach,
	RailwayStation,
	SmallParking,
	BigParking,
	OldCity
}
