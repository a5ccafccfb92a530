/*
 * Holds inspector-tunable damage, displacement, node rotation and repair settings for one vehicle
 * as public fields.
 */
using UnityEngine;

public class VehicleConfig : MonoBehaviour {
	public float damageRadius = 1;
	public float maxVertexFracture = 0.1f;
	public float maxDisplacement = 0.25f;
	public float minVelocity = 1;
	public float nodeDamageRadius = 0.25f;
	public float multiplier = 1;
	public float nodeRotationRate = 10;
	public float maxNodeRotation = 14;
	public float vertexRepairRate = 0.1f;

	
}
