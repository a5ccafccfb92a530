/// <summary>
/// Mission outcomes; Pending is the zero value and so the default.
/// </summary>
public enum MissionState 
{
	Pending,
	Failed,
	Success
}
