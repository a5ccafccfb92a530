/*
 * Keeps a static registry of live markers and picks random ones from it. Each instance joins the
 * shared list in Start and leaves it in OnDestroy, so picks only see markers that have started and
 * are not yet destroyed. The distance-based pick first tries five random samples, then falls back
 * to a full wrapped scan of the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarkerRandomTarget : MonoBehaviour {

	public static List<MarkerRandomTarget> randomTargets = new List<MarkerRandomTarget>();
		
	void Start () {
		randomTargets.Add ( this );
	}

	void OnDestroy () {
				   	   		
		randomTargets.Remove ( this );
	}
			
	void Update () {
		
	}
	
	public static MarkerRandomTarget getRandomTarget () {
		// The integer upper bound is exclusive, so ri falls in 0 to Count-1.
		int ri = Random.RandomRange ( 0, randomTargets.Count );
						
		return randomTargets [ ri ];
	}
	
	public static MarkerRandomTarget getRandomTarget_InLargerDistanceFromThan ( Vector3 p, float minDist ) {

		// Comparing squared distances avoids a square root; for example, minDist 3 becomes 9.
		float minDistSq = minDist * minDist;

		int ri = 0;

		for ( int i = 0; i < 5 && randomTargets.Count > 0; ++i ) {

			ri = Random.RandomRange ( 0, randomTargets.Count );

			if ( randomTargets[ri].isMoreFarFromThanSQUARE ( p, minDistSq ) == true )
				return randomTargets [ ri ];						
		}
		
		for ( int i = 0; i < randomTargets.Count; ++i ) {

			// The scan starts just after the last sampled index and wraps around; for example,
			// with Count 4 and ri 2 it checks 3, 0, 1, 2.
			int ti = ( i + 1 + ri ) % randomTargets.Count;
			
			if ( randomTargets[ti].isMoreFarFromThanSQUARE ( p, minDistSq ) == true )
				return randomTargets [ ti ];						
		}
				
		// Reached when no marker lies farther than minDist, including when the list is empty,
		// since both loops are then skipped.
		return null;
	}
	
	private bool isMoreFarFromThanSQUARE ( Vector3 p, float minDistSq ) {
		
		Vector3 delta = p - this.transform.position;
		
		float dSqr = delta.sqrMagnitude;
		
		// The test is strictly greater, so a marker exactly minDist away is rejected.
		if ( dSqr > minDistSq )
			return true;
		
		return false;		
	}
	
	public void OnDrawGizmos () {
		
		Gizmos.color = Color.yellow;
				
		float d = 5;

		Gizmos.DrawCube ( this.transform.position - Vector3.up * 0.8f, new Vector3 ( d, 0.2f, d ) );
	}

} // end of class MarkerRandomTarget
