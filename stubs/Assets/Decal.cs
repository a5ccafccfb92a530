// Stand-in for an outside asset that can't be had: the Decal projector (building the decal mesh is rendering).
using UnityEngine;

public class Decal : MonoBehaviour
{
	public Material decalMaterial;
	public GameObject[] affectedObjects;

	public void CalculateDecal() { }
}
