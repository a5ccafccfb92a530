/*
 * Holds the level and game mode lists. Awake drops levels flagged for removal and appends three
 * mode definitions. The static reference is assigned only in Start, so static access works only
 * once Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelDef
{
	public bool bRemoveInGame = false;
	public string displayName;
	public string fileName;
	public Texture miniMap;
	public SpawnLocation spawnLocation;
	
}

[System.Serializable]
public class GameModeDef 
{
	public GameMode mode;
	public string displayName;
	public string description;

}

public class LevelsManager : MonoBehaviour {
	
	public static LevelsManager Singleton;
	
	public LevelDef[] levels;
	public List<GameModeDef> gameModes = new List<GameModeDef>();

	void Awake()
	{
		var list = new List<LevelDef>(levels);

		// Walks backwards so RemoveAt does not shift the entries that are still to be checked.
		for (int i = list.Count-1; i >= 0; i--) {
			LevelDef l = list[i];
			if(l.bRemoveInGame){
				list.RemoveAt(i);
			}
		}
		
		// Replaces the serialized array so later index lookups see only the kept levels.
		levels = list.ToArray();
		
		GameModeDef m1 = new GameModeDef();
		m1.displayName = "Free Roam";
		m1.description = "In this mode you can freely drive around the town and explore your surroundings.";
		m1.mode = GameMode.FreeRoam;
		
		// Appends to whatever the serialized list already holds, without checking for duplicates.
		gameModes.Add(m1);
		
		GameModeDef m2 = new GameModeDef();
		m2.displayName = "Package Delivery";
		m2.description = "In this mode you have to hurry up and deliver some package to earn bonus coins!";
		m2.mode = GameMode.PackageDelivery;
		
		gameModes.Add(m2);

		GameModeDef m3 = new GameModeDef();
		m3.displayName = "Safe Driving";
		m3.description = "In this mode you have to reach the target point without damaging your car!";
		m3.mode = GameMode.SafeDriving;

		gameModes.Add(m3);

	}
	
	public static int getLevelsCount(){
		return Singleton.levels.Length;
	}
	// Use this for initialization
	void Start () {
		Singleton = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Returns the same shared list for every index; the argument is not read and the caller gets
	/// the live list.
	/// </summary>
	internal List<GameModeDef> getGameModesForLevel(int i)
	{
		return gameModes;
	}
}
