/*
 * Removes any Rigidbody on its object at once in Awake; MinCollVelocity is not read here.
 */
using UnityEngine;

public class GSDRigidBody : MonoBehaviour {

    private Rigidbody RB;
    
    public float MinCollVelocity = 2;

    void Awake () 
    {
        RB = this.transform.GetComponent<Rigidbody>();
        if(RB != null)
        {
            DestroyImmediate(RB);
        }
    }
}
