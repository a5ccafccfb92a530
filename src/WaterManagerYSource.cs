using UnityEngine;

/// <summary>
/// Marker whose height sets the water level when WaterManager starts, which then destroys it.
/// </summary>
public class WaterManagerYSource : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
