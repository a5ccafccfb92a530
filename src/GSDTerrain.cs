using UnityEngine;

[ExecuteInEditMode]
public class GSDTerrain : MonoBehaviour {

    // Use this for initialization
	void Start () 
	{
        // With ExecuteInEditMode, Start disables the component both in the editor and in play.
        enabled = false;
	}
}
