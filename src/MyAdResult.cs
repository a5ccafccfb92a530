/// <summary>
/// Ad result codes; Bad is the zero value and so the default.
/// </summary>
public enum MyAdResult 
{
    Bad,
    Finished,
	Skipped,
	Failed
}
