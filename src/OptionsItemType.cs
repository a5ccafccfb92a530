/// <summary>
/// Options item kinds; NotSet is the zero value and so the default.
/// </summary>
public enum OptionsItemType 
{
	NotSet,
	Quality,
	Weather,
	Traffic,
	DamageSimulation
}
