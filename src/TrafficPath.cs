using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// A route found by TrafficManager.findPath: the roads in driving order.
/// </summary>
public class TrafficPath
{
	public List<TrafficPathElem> elems = new List<TrafficPathElem>();

	/// <summary>
	/// Draws the edges of each element, from its start edge (the first one for -1) up to its end
	/// edge.
	/// </summary>
	public void drawPath(Color c, float duration)
	{
		for(int i = 0 ; i < elems.Count ; i++)
		{
			TrafficPathElem e = elems[i];
			for(int j = Mathf.Max(e.startEdge, 0) ; j < e.endEdge ; j++)
			{
				Debug.DrawLine(e.tr.getPointWorld(j), e.tr.getPointWorld(j + 1), c, duration);
			}
		}
	}
}
