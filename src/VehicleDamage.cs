using UnityEngine;

/// <summary>
/// Dents the car's body and collider meshes and turns its wheels on hard collisions, with the
/// VehicleConfig on the same object.
/// CarBridge.setVisuals fills meshes, colliders and nodes, then calls onMyEnable.
/// </summary>
public class VehicleDamage : MonoBehaviour {

	public CarRenderer carRenderer;
	public MeshFilter[] meshes;
	public MeshCollider[] colliders;
	public Transform[] nodes;

	VehicleConfig config;
	Vector3[][] originalMeshes;
	Vector3[][] originalColliders;
	Quaternion[] originalNodes;
	float[] nodeRotations;

	/// <summary>
	/// Keeps each body and collider mesh's undamaged vertices, which bound how far a vertex can be
	/// pushed, and each node's rotation, which bounds how far it can be turned. Each collider gets
	/// its own copy of its mesh to dent.
	/// </summary>
	public void onMyEnable () {
		config = GetComponent<VehicleConfig> ();
		originalMeshes = new Vector3[meshes.Length][];
		for (int i = 0; i < meshes.Length; i++) {
			originalMeshes [i] = meshes [i].mesh.vertices;
		}
		originalColliders = new Vector3[colliders.Length][];
		for (int i = 0; i < colliders.Length; i++) {
			colliders [i].sharedMesh = Instantiate (colliders [i].sharedMesh);
			originalColliders [i] = colliders [i].sharedMesh.vertices;
		}
		originalNodes = new Quaternion[nodes.Length];
		nodeRotations = new float[nodes.Length];
		for (int i = 0; i < nodes.Length; i++) {
			originalNodes [i] = nodes [i].localRotation;
		}
	}

	/// <summary>
	/// Slower hits than minVelocity do nothing. Faster ones dent the meshes and turn the nodes
	/// around each contact (only while the DamageSimulation option is on) and are always reported
	/// to the car.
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
				for (int i = 0; i < colliders.Length; i++) {
					Mesh m = colliders [i].sharedMesh;
					MyMeshDeformer.DeformMesh (m, originalColliders [i], colliders [i].transform,
						config.damageRadius, config.maxDisplacement, config.maxVertexFracture, cp.point, contactVelocity);
					// A MeshCollider takes its changed mesh only when it is set again.
					colliders [i].sharedMesh = m;
				}
				for (int i = 0; i < nodes.Length; i++) {
					if (Vector3.Distance (nodes [i].position, cp.point) > config.nodeDamageRadius)
						continue;
					nodeRotations [i] = Mathf.Min (nodeRotations [i] + config.nodeRotationRate, config.maxNodeRotation);
					nodes [i].localRotation = originalNodes [i] * Quaternion.Euler (0, nodeRotations [i], 0);
				}
			}
		}

		carRenderer.onVehicleDamageCollision (v);
	}
}
