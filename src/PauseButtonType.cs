/// <summary>
/// Pause button kinds; NotSet is the zero value and so the default.
/// </summary>
public enum PauseButtonType 
{
	NotSet,
	Resume,
	Restart,
	GoToMenu,
	Bonus,
	Options
}
