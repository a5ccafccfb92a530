using UnityEngine;

/// <summary>
/// Dents the car's body meshes on hard collisions, with the VehicleConfig on the same object.
/// CarBridge.setVisuals fills meshes, colliders and nodes, then calls onMyEnable.
/// </summary>
public class VehicleDamage : MonoBehaviour {

	public CarRenderer carRenderer;
	public MeshFilter[] meshes;
	public MeshCollider[] colliders;
	public Transform[] nodes;

	VehicleConfig config;
	Vector3[][] originalMeshes;

	/// <summary>
	/// Keeps each body mesh's undamaged vertices, which bound how far a vertex can be pushed.
	/// </summary>
	public void onMyEnable () {
		config = GetComponent<VehicleConfig> ();
		originalMeshes = new Vector3[meshes.Length][];
		for (int i = 0; i < meshes.Length; i++) {
			originalMeshes [i] = meshes [i].mesh.vertices;
		}
	}

	/// <summary>
	/// Slower hits than minVelocity do nothing. Faster ones dent the meshes around each contact
	/// (only while the DamageSimulation option is on) and are always reported to the car.
	/// </summary>
	void OnCollisionEnter (Collision collision) {
		Vector3 v = collision.relativeVelocity;
		if (v.magnitude < config.minVelocity)
			return;

		if (Settings.cached_DamageSimulation != 0) {
			// A 10 m/s hit pushes the vertices at the contact point 0.2 along the velocity,
			// before maxDisplacement caps them.
			Vector3 contactVelocity = v * (0.02f * config.multiplier);
			foreach (ContactPoint cp in collision.contacts) {
				for (int i = 0; i < meshes.Length; i++) {
					MyMeshDeformer.DeformMesh (meshes [i].mesh, originalMeshes [i], meshes [i].transform,
						config.damageRadius, config.maxDisplacement, config.maxVertexFracture, cp.point, contactVelocity);
				}
			}
		}

		carRenderer.onVehicleDamageCollision (v);
	}
}
