/*
 * Keeps the player's money, distance, bought parts and owned cars in one static OwnedParts object,
 * and writes it to DataFile.dat under persistentDataPath with BinaryFormatter. Most getters and
 * setters call loadPlayerCars first when nothing is loaded; it reads the file or starts a fresh
 * record, then saves at once. Setters change the in-memory object and then rewrite the whole file.
 * Per-car lookups go through getDef, which turns an out-of-range index into null, so the car
 * getters fall back to black, -1 or an empty string.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OwnedParts
{
	public int money;

	public float km;

	/// <summary>
	/// Indexed by part number; each array holds 128 flags, so part indices run from 0 to 127.
	/// </summary>
	public bool[] bOwnsSpoiler = new bool[ 128 ];
	public bool[] bOwnsWheels = new bool[ 128 ];
	public bool[] bOwnsVinyl = new bool[ 128 ];

	public List< CarDef > playersCars = new List< CarDef >();
}

class PlayerCars
{
	/// <summary>
	/// Null until loadPlayerCars runs; replaced as a whole by Deserialize and resetProgress.
	/// </summary>
	static OwnedParts ownedParts;


	/// <summary>
	/// Replaces any null ownership array with a fresh 128-entry one and leaves existing arrays
	/// untouched.
	/// </summary>
	static void makeSureThatArraysAreAllocated( OwnedParts op )
	{
		if( op.bOwnsVinyl == null )
			op.bOwnsVinyl = new bool[ 128 ];
		
		if( op.bOwnsWheels == null )
			op.bOwnsWheels = new bool[ 128 ];

		if( op.bOwnsSpoiler == null )
			op.bOwnsSpoiler = new bool[ 128 ];
	}

	static void Serialize( )
	{
		// FileMode.Create truncates any earlier save, so a successful write leaves only the latest
		// state in the file.
		System.IO.FileStream fs = new System.IO.FileStream( Application.persistentDataPath + "/DataFile.dat", System.IO.FileMode.Create );
		
		// Construct a BinaryFormatter and use it to serialize the data to the stream.
		System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		
		try
		{
			formatter.Serialize(fs, ownedParts );
			makeSureThatArraysAreAllocated( ownedParts );
		}
		catch (System.Runtime.Serialization.SerializationException e)
		{
			System.Console.WriteLine("Failed to serialize. Reason: " + e.Message);
			// Rethrows after logging, so callers see the failure; the finally block still closes
			// the stream.
			throw;
		}
		finally
		{
			fs.Close();
		} 
	}

	/// <summary>
	/// Returns true when there is nothing usable to load, meaning the file is missing or its
	/// contents fail to deserialize. Returns false once ownedParts has been loaded.
	/// </summary>
	static bool Deserialize()
	{
		try
		{
		System.IO.FileStream fs = new System.IO.FileStream( Application.persistentDataPath + "/DataFile.dat", System.IO.FileMode.Open );
			try
			{
				System.Runtime.Serialization.Formatters.Binary.BinaryFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
				ownedParts = ( OwnedParts ) formatter.Deserialize( fs );	
				makeSureThatArraysAreAllocated( ownedParts );
			}
			catch (System.Runtime.Serialization.SerializationException e)
			{
				System.Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
				return true;
			}
			finally
			{
				fs.Close();
			}
		}
		catch( System.IO.FileNotFoundException )
		{
			return true;
		}
		return false;
		
	}


	internal static int addCar( int curShopCar )
	{
		// The new car's index is the list count before adding: with two cars owned, the new one
		// gets index 2.
		int carIndex = ownedParts.playersCars.Count;
		CarDef cd = new CarDef();
		cd.carID = curShopCar;
		ownedParts.playersCars.Add( cd );
		Serialize();
		return carIndex;
	}

	public static void loadPlayerCars()
	{
		// A missing or unreadable file is replaced by a new empty record, and either way the
		// result is saved straight away.
		bool noFile = Deserialize();
		if( noFile )
		{
			ownedParts = new OwnedParts();
			ownedParts.playersCars = new List< CarDef >();
		}
		Serialize();
	}



	internal static bool buyForMoney(int price)
	{
		if( ownedParts == null )
			loadPlayerCars();

		// When the price can't be afforded, money stays unchanged and nothing is saved; money
		// equal to the price succeeds and leaves 0.
		if( ownedParts.money < price )
			return false;
		ownedParts.money -= price;
		Serialize();
		return true;
	}


	public static int getPlayerCarsCount()
	{
		if (ownedParts == null)
			loadPlayerCars();

		return ownedParts.playersCars.Count;
	}


	public static void addMoney( int cnt )
	{
		if (ownedParts == null)
			loadPlayerCars();
				
		ownedParts.money += cnt;
		// Refreshes the in-game money display only when that UI exists.
		if( UICanvasInGame.Singleton != null )
		{
			UICanvasInGame.Singleton.refreshMoney();				
		}

		Serialize();
	}

	internal static CarDef getDef( int i )
	{
		if (ownedParts == null)
			loadPlayerCars();

		// Returns null instead of throwing for indices outside 0..Count-1.
		if (i >= ownedParts.playersCars.Count)
			return null;
		if (i < 0)
			return null;

		return ownedParts.playersCars[i];
	}


	internal static void resetProgress()
	{
		Debug.Log( "Resetting progress!" );
		// After the fresh record is created, wheels index 0 is marked as bought before saving.
		ownedParts = new OwnedParts ();
		setBoughtWheels( 0 );
		Serialize();
	}




	internal static void savePlayerCarPlate( int carIndex, string plate )
	{
		if (ownedParts == null)
			loadPlayerCars();

		// Unlike savePlayerCarPlates, this indexes the list directly, so carIndex must be in
		// range.
		ownedParts.playersCars[ carIndex ].plateText = plate;
		Serialize();

	}
	internal static void savePlayerCarPlates( int curPlayerCar, string platesText)
	{
		CarDef cd = getDef( curPlayerCar );
		if (cd == null)
		{
			return;
		}
		cd.plateText = platesText;
		Serialize();
	}





	internal static int getMoney()
	{
		if( ownedParts == null )
			loadPlayerCars();

		return ownedParts.money;
	}
	internal static float getKM()
	{
		if( ownedParts == null )
			loadPlayerCars();

		return ownedParts.km;
	}

	internal static bool hasBoughtSpoiler(int si)
	{
		// Negative indices count as owned, so -1, which getCarSpoilerIndex returns for an unknown
		// car, passes.
		if( si < 0 )
			return true;

		return ownedParts.bOwnsSpoiler[ si ];
	}



	internal static bool hasBoughtVinyl(int vi)
	{
		if( vi < 0 )
			return true;

		return ownedParts.bOwnsVinyl[ vi ];
	}

	/// <summary>
	/// Expects ownedParts to be loaded and wi to be in 0..127; unlike the spoiler and vinyl checks,
	/// a negative index does not count as owned.
	/// </summary>
	internal static bool hasBoughtWheels( int wi )
	{
		return ownedParts.bOwnsWheels[ wi ];
	}
	

	internal static void savePlayerCarSpoiler( int curPlayerCar, int si )
	{
		CarDef cd = getDef( curPlayerCar );
		if( cd == null )
		{
			return;
		}
		cd.spoilerMod = si;
		Serialize();
	}
	internal static void savePlayerCarVinyl(int curPlayerCar, int vi)
	{
		CarDef cd = getDef( curPlayerCar );
		if( cd == null )
		{
			return;
		}
		cd.vinylMod = vi;
		Serialize();
	}
	internal static void savePlayerCarWheels(int curPlayerCar, int wi)
	{
		CarDef cd = getDef( curPlayerCar );
		if( cd == null )
		{
			return;
		}
		cd.wheelsMod = wi;
		Serialize();
	}


	internal static void savePlayerCarSpoilerColor(int curPlayerCar, Color c)
	{
		CarDef cd = getDef( curPlayerCar );
		if( cd == null )
		{
			return;
		}
		// Colors are stored as MyColor through an explicit conversion, and the getters below
		// convert them back to Color.
		cd.spoilerColor = ( MyColor ) c;
		Serialize();
	}


	internal static void savePlayerCarColor(int curPlayerCar, Color c)
	{

		CarDef cd = getDef( curPlayerCar );
		if( cd == null )
		{
			return;
		}
		cd.bodyColor = ( MyColor ) c;
		Serialize();
	}


	internal static void savePlayerCarWindowsColor(int curPlayerCar, Color c)
	{

		CarDef cd = getDef( curPlayerCar );
		if( cd == null )
		{
			return;
		}
		cd.windowsTint = ( MyColor ) c;
		Serialize();
	}


	internal static void savePlayerCarPlateColor(int curPlayerCar, Color c)
	{

		CarDef cd = getDef( curPlayerCar );
		if( cd == null )
		{
			return;
		}
		cd.plateColor = ( MyColor ) c;
		Serialize();

	}
	internal static void savePlayerCarVinylColor(int curPlayerCar, Color c)
	{

		CarDef cd = getDef( curPlayerCar );
		if( cd == null )
		{
			return;
		}
		cd.vinylColor = ( MyColor ) c;
		Serialize();
	}

	internal static void setBoughtSpoiler(int spoilerMod)
	{
		// Like the other ownership setters, this needs ownedParts loaded and an index within the
		// 128-entry array.
		ownedParts.bOwnsSpoiler[ spoilerMod ] = true;
		Serialize();
	}

	internal static void setBoughtVinyl(int vinylMod)
	{
		ownedParts.bOwnsVinyl[ vinylMod ] = true;
		Serialize();
	}

	internal static void setBoughtWheels(int wheelsMod)
	{
		ownedParts.bOwnsWheels[ wheelsMod ] = true;
		Serialize();
	}

	internal static Color getCarColor( int curPlayerCar )
	{
		CarDef cd = getDef( curPlayerCar );
		if (cd == null)
		{
			return Color.black;
		}
		return ( Color ) cd.bodyColor;
	}
	internal static Color getCarWindowsColor( int curPlayerCar )
	{
		CarDef cd = getDef( curPlayerCar );
		if (cd == null)
		{
			return Color.black;
		}
		return ( Color ) cd.windowsTint;

	}
	
	internal static Color getCarVinylColor( int curPlayerCar )
	{		
		CarDef cd = getDef( curPlayerCar );
		if (cd == null)
		{
			return Color.black;
		}
		return ( Color ) cd.vinylColor;
	}
	
	internal static Color getCarSpoilerColor( int curPlayerCar )
	{
		CarDef cd = getDef( curPlayerCar );
		if (cd == null)
		{
			return Color.black;
		}
		return ( Color ) cd.spoilerColor;
	}





	internal static int getCarVinylIndex( int curPlayerCar )
	{
		CarDef cd = getDef( curPlayerCar );
		if (cd == null)
		{
			return -1;
		}
		return cd.vinylMod;
	}

	internal static int getCarSpoilerIndex( int curPlayerCar )
	{
		CarDef cd = getDef( curPlayerCar );
		if (cd == null)
		{
			return -1;
		}
		return cd.spoilerMod;
		
	}

	internal static string getCarPlateText( int curPlayerCar )
	{
		CarDef cd = getDef( curPlayerCar );
		if (cd == null)
		{
			return string.Empty;
		}
		return cd.plateText;
	}

	internal static Color getCarPlateColor( int curPlayerCar )
	{		
		CarDef cd = getDef( curPlayerCar );
		if (cd == null)
		{
			return Color.black;
		}
		return ( Color ) cd.plateColor;
	}
	
}
