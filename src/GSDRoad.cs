using UnityEngine;

[ExecuteInEditMode]
public class GSDRoad : MonoBehaviour {

    // Use this for initialization
	void Start () 
	{
        // ExecuteInEditMode makes Start run in the editor too, so the component ends up disabled
        // there as well.
        enabled = false;
	}
}
