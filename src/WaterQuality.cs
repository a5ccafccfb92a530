/// <summary>
/// Three water quality levels ascending from Low at zero to Best.
/// </summary>
public enum WaterQuality 
{
	Low,
	Normal,
	Best
}
