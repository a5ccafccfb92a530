using UnityEngine;

public static class GameObjectExtensions
{
	/// <summary>
	/// Fits a BoxCollider on go (added when missing) around the meshes of go and its active
	/// children, in go's local space. Nothing changes when there is no mesh.
	/// </summary>
	public static void SetupFitBoxColliderToChildren (this GameObject go)
	{
		BoxCollider bc = go.GetComponent<BoxCollider> ();
		if (bc == null) {
			bc = go.AddComponent<BoxCollider> ();
		}

		bool bAny = false;
		Bounds b = new Bounds ();
		foreach (MeshFilter mf in go.GetComponentsInChildren<MeshFilter> ()) {
			if (mf.sharedMesh == null)
				continue;
			Bounds mb = mf.sharedMesh.bounds;
			// The eight corners of each mesh's box, carried into go's space.
			for (int i = 0; i < 8; i++) {
				Vector3 corner = mb.center + Vector3.Scale (mb.extents, new Vector3 ((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1));
				Vector3 p = go.transform.InverseTransformPoint (mf.transform.TransformPoint (corner));
				if (bAny) {
					b.Encapsulate (p);
				} else {
					b = new Bounds (p, Vector3.zero);
					bAny = true;
				}
			}
		}

		if (bAny) {
			bc.center = b.center;
			bc.size = b.size;
		}
	}
}
