/*
 * Exposes a sibling Polyline's endpoints and end directions in world space. cacheRef must run
 * before a, b, aDir or bDir are used, because every property goes through the cached pl.
 */
using UnityEngine;


public class TrafficExtraLane : MonoBehaviour
{
	public Polyline pl;

	public void cacheRef()
	{
		pl = GetComponent<Polyline>();
	}

	public Vector3 a { get { return pl.getStartWorld(); } set { pl.setStartWorld(value); } }
	public Vector3 b { get { return pl.getEndWorld(); } set { pl.setEndWorld(value); } }
	public Vector3 aDir { get { return pl.getStartDirWorld(); } }
	public Vector3 bDir { get { return pl.getEndDirWorld(); } }

	void Start()
	{
	}

	void Update()
	{
	}
}
