/*
 * Copies materials from a source object onto this object's meshes by matching triangles in world
 * space. The source is flattened into triangles grouped by material. Then each submesh under this
 * object takes the material of the first of its triangles found in the source. Submeshes with no
 * match keep their own material.
 */
using UnityEngine;
using System.Collections.Generic;

public class CPFTriangle{
	public Vector3 a,b,c;

	/// <summary>
	/// Vertices are compared in order (a with v0, b with v1, c with v2). The same triangle starting
	/// from a different vertex does not match. Each squared distance must be at most 0.001, so each
	/// vertex must lie within about 0.0316 units.
	/// </summary>
	internal bool isTri(Vector3 v0, Vector3 v1, Vector3 v2){
		float da = (a  - v0).sqrMagnitude;
		float db = (b  - v1).sqrMagnitude;
		float dc = (c  - v2).sqrMagnitude;

		if (da > 0.001f)
			return false;
		
		if (db > 0.001f)
			return false;

		if (dc > 0.001f)
			return false;

		return true;
	}
}

class CPFMesh
{
	public Material mat;
	public List<CPFTriangle> tris = new List<CPFTriangle>();


	internal void addTri(Vector3 v0, Vector3 v1, Vector3 v2)
	{
		CPFTriangle t = new CPFTriangle ();
		t.a = v0;
		t.b = v1;
		t.c = v2;
		tris.Add (t);
	}

	internal bool hasTri(Vector3 v0, Vector3 v1, Vector3 v2)
	{
		for (int i = 0; i < tris.Count; i++) {
			CPFTriangle t = tris [i];
			if (t.isTri (v0, v1, v2))
				return true;
		}
		return false;
	}
}

class CPFModel
{
	public List<CPFMesh> meshes = new List<CPFMesh>();

	/// <summary>
	/// Groups are keyed by material reference. Submeshes that have no material slot all share one
	/// group whose material is null.
	/// </summary>
	private CPFMesh registerMesh(Material m)
	{
		for (int i = 0; i < meshes.Count; i++) {
			CPFMesh e = meshes[i];
			if (e.mat == m)
				return e;

		}
		CPFMesh ret = new CPFMesh ();
		ret.mat = m;

		meshes.Add (ret);
		return ret; 
	}

	/// <summary>
	/// Vertices go through TransformPoint, so triangles from renderers with different transforms
	/// can be compared in world space.
	/// </summary>
	public void addMeshRenderer(MeshRenderer mr)
	{
		MeshFilter mf = mr.GetComponent<MeshFilter> ();
		Mesh me = mf.sharedMesh;
		Material[] mats = mr.sharedMaterials;
		Vector3[] poss = me.vertices;
		for (int i = 0; i < me.subMeshCount; i++) {
			int[] tris = me.GetTriangles (i);
			Material theMat = null;
			if (i < mats.Length)
				theMat = mats [i];
			CPFMesh m = registerMesh(theMat);
			for (int j = 0; j < tris.Length; j+=3) {
				int k0 = tris [j];
				int k1 = tris [j+1];
				int k2 = tris [j+2];
				Vector3 v0 = poss [k0];
				Vector3 v1 = poss [k1];
				Vector3 v2 = poss [k2];
				v0 = mr.transform.TransformPoint (v0);
				v1 = mr.transform.TransformPoint (v1);
				v2 = mr.transform.TransformPoint (v2);

				m.addTri (v0, v1, v2);
			}
		}

	}

	public void createFrom(GameObject go)
	{
		if (go != null) {
			MeshRenderer[] mrs = go.GetComponentsInChildren<MeshRenderer> ();
			for (int i = 0; i < mrs.Length; i++) {
				MeshRenderer mr = mrs [i];
				addMeshRenderer (mr);
			}
		}
	}

	/// <summary>
	/// Linear search over every stored triangle. If several groups hold the same triangle, the
	/// earliest registered group wins.
	/// </summary>
	public CPFMesh findMeshForTriangle(Vector3 v0, Vector3 v1, Vector3 v2)
	{
		for (int i = 0; i < meshes.Count; i++) {
			CPFMesh m = meshes [i];
			if (m.hasTri (v0, v1, v2))
				return m;
		}
		return null;
	}
}

public class CopyMaterialsFrom : MonoBehaviour {

	public GameObject matsSource;


	CPFModel modelSource;

	[InspectorButton("fCopyMaterials")]
	public bool CopyMaterials;

	/// <summary>
	/// A fresh source model is built on each call. This must happen before convertMeshRenderer,
	/// because that method reads modelSource.
	/// </summary>
	void fCopyMaterials()
	{
		modelSource = new CPFModel ();
		modelSource.createFrom (matsSource);
		MeshRenderer[] mrs = GetComponentsInChildren<MeshRenderer> ();
		for (int i = 0; i < mrs.Length; i++) {
			convertMeshRenderer (mrs [i]);
		}

		Debug.Log ("fCopyMaterials");

	}


	/// <summary>
	/// Only existing material slots are replaced. A submesh beyond mats.Length is scanned but never
	/// changed.
	/// </summary>
	public void convertMeshRenderer(MeshRenderer mr)
	{
		MeshFilter mf = mr.GetComponent<MeshFilter> ();
		Mesh me = mf.sharedMesh;
		Material[] mats = mr.sharedMaterials;
		Vector3[] poss = me.vertices;
		for (int i = 0; i < me.subMeshCount; i++) {
			int[] tris = me.GetTriangles (i);
			Material theMat = null;
			if (i < mats.Length)
				theMat = mats [i];

			for (int j = 0; j < tris.Length; j+=3) {
				int k0 = tris [j];
				int k1 = tris [j+1];
				int k2 = tris [j+2];
				Vector3 v0 = poss [k0];
				Vector3 v1 = poss [k1];
				Vector3 v2 = poss [k2];
				v0 = mr.transform.TransformPoint (v0);
				v1 = mr.transform.TransformPoint (v1);
				v2 = mr.transform.TransformPoint (v2);
				CPFMesh m = modelSource.findMeshForTriangle (v0, v1, v2);
				if (m != null && i < mats.Length) {
					mats [i] = m.mat;
					// A single matching triangle decides the material for the whole submesh, so
					// the rest of its triangles are skipped.
					break;
				}
			}
		}
		// The edited array takes effect only when it is assigned back to the renderer.
		mr.sharedMaterials = mats;

	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
