/*
 * Makes a prop a non-kinematic body held by a FixedJoint with a small break force. Two inspector
 * buttons switch its collision shape: a thin box collider, or a convex mesh collider. Start
 * expects a Rigidbody already on the object.
 */
using UnityEngine;

public class PropBreakForce : MonoBehaviour
{
    public Rigidbody rb;
    FixedJoint fj;

    // Use this for initialization
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        fj = GetComponent<FixedJoint>();

        if (fj == null)
        {
            fj = gameObject.AddComponent<FixedJoint>();
        }

        // Once the joint feels more than 50.1 force, Unity breaks it and the prop is free.
        fj.breakForce = 50.1f;


        rb.isKinematic = false;
    }

    public void OnCollisionEnter(Collision c)
    {
        // Forces the body out of kinematic mode on every collision.
        rb.isKinematic = false;
    }

    [InspectorButton("fSetupTreeBoxCollider")]
    public bool SetupTreeBoxCollider;

    /// <summary>
    /// Turns off any mesh collider so only the box collides, then narrows the box to 0.2 across in
    /// X and Z while keeping its height.
    /// </summary>
    public void fSetupTreeBoxCollider()
    {
        BoxCollider bc = GetComponent<BoxCollider>();

        if (bc == null)
        {
            bc = gameObject.AddComponent<BoxCollider>();
        }

        MeshCollider mc = GetComponent<MeshCollider>();

        if (mc != null)
        {
            mc.enabled = false;
        }

        Collider c = GetComponent<Collider>();

        bc.extents = new Vector3(0.1f, bc.extents.y, 0.1f);
    }

    [InspectorButton("fSetupDefaultConvexCollider")]
    public bool SetupDefaultConvexCollider;

    /// <summary>
    /// Turns the mesh collider convex and on, then deletes the box at once, leaving the mesh as the
    /// collider.
    /// </summary>
    public void fSetupDefaultConvexCollider()
    {
        MeshCollider mc = GetComponent<MeshCollider>();

        if (mc != null)
        {
            mc.convex = true;
            mc.enabled = true;
        }

        BoxCollider box = GetComponent<BoxCollider>();

        if (box != null)
        {
            DestroyImmediate(box);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
