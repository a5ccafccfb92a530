/// <summary>
/// Message box kinds; Bad is the zero value and so the default.
/// </summary>
public enum MessageBoxType 
{
	Bad,
	YesNoFree,
	YesNo,
	Info
}
