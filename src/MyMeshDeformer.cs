/*
 * Dents a mesh around a world-space contact point, and later eases it back toward a stored copy of
 * its original vertex positions. Both methods copy mesh.vertices, edit the copy, write it back and
 * recompute normals and bounds. originalMesh must be indexed the same way as mesh.vertices.
 */
using UnityEngine;

internal class MyMeshDeformer 
{

	/// <summary>
	/// Static, so it is shared by every caller and reset at the start of each DeformMesh call.
	/// </summary>
	public static float totalDamage = 0;
	public static int damagedVertices;



	public static float DeformMesh (
		Mesh mesh, Vector3[] originalMesh, Transform localTransform,
		float damageRadius, float maxDisplacement, float maxVertexFracture,
		Vector3 contactPoint, Vector3 contactVelocity
	) {
		float damageRadiusSqr = damageRadius * damageRadius;
		float maxDisplacementSqr = maxDisplacement * maxDisplacement;
		contactPoint = localTransform.InverseTransformPoint(contactPoint);
		contactVelocity = localTransform.InverseTransformDirection(contactVelocity);
		totalDamage = 0f;
		damagedVertices = 0;
		
		Vector3[] vertices = mesh.vertices;
		for (int i = 0, c = vertices.Length; i < c; i++)
		{
			float sqrDist = (contactPoint - vertices[i]).sqrMagnitude;
			if (sqrDist < damageRadiusSqr) 
			{
				float dist = Mathf.Sqrt(sqrDist);
				// Strength falls linearly from 1 at the contact point to 0 at the radius: with
				// damageRadius 1 and a vertex 0.25 away, strength is 0.75.
				float strength = dist / damageRadius;
				strength = 1f - strength;
				
				Vector3 displacement = (strength * contactVelocity) + (Random.onUnitSphere * maxVertexFracture);
				vertices[i] += displacement;
				Vector3 d = vertices[i] - originalMesh[i];
				// Keeps each vertex within maxDisplacement of its original position, keeping the
				// direction of the offset.
				if (d.sqrMagnitude > maxDisplacementSqr) 
				{
					vertices[i] = originalMesh[i] + d.normalized * maxDisplacement;
				}
				
				// Adds the displacement from before the clamp, so the average returned below can
				// exceed maxDisplacement.
				totalDamage += displacement.magnitude;
				damagedVertices ++;
			}
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		
		return damagedVertices > 0 ? (totalDamage / damagedVertices) : 0;
	}



	public static bool RepairMesh (Mesh mesh, Vector3[] originalMesh, float repairRate, float repairedThreshold) {
		int unrepairedVertices = 0;
		
		Vector3[] vertices = mesh.vertices;
		// Turns the per-second rate into a per-frame step: a rate of 0.1 at a deltaTime of 0.02
		// moves each vertex at most 0.002.
		repairRate *= Time.deltaTime;

		float repairedThresholdSqr = repairedThreshold * repairedThreshold;
		
		for (int i = 0; i < vertices.Length; i++)
		{
			vertices[i] = Vector3.MoveTowards(vertices[i], originalMesh[i], repairRate);
			if ((originalMesh[i] - vertices[i]).sqrMagnitude >= repairedThresholdSqr)
				unrepairedVertices++;
		}
		
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		return (unrepairedVertices == 0);
	}
}
