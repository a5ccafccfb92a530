/// <summary>
/// Portrait is zero and default, Landscape one; the enum is internal.
/// </summary>
enum scrOr 
{
	Portrait,
	Landscape
}
