/// <summary>
/// WindowYesNoFreeSource values; NotSet is the zero value and so the default.
/// </summary>
public enum WindowYesNoFreeSource 
{
	NotSet,
	Garage,
	BackToMainMenu,
	Restart,
	MoneyForAd
}
