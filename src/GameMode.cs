/// <summary>
/// Game modes; NotSet is the zero value and so the default.
/// </summary>
public enum GameMode 
{
	NotSet,
	FreeRoam,
	PackageDelivery,
	SafeDriving
}
