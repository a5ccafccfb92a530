/*
 * Marker behaviour with no logic; the traffic manager destroys these objects while building its
 * graph.
 */
using UnityEngine;


public class TrafficDebugEntity : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

}
