/// <summary>
/// Menu screens; Main is the zero value and so the default.
/// </summary>
public enum MenuType 
{
	Main,
	Garage,
	Shop,
	Race_SelectTrack,
	Race_SelectMode,
	DailyRewards
}
