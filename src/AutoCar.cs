/*
 * Drives a four-wheeled physics car from two inputs, in_forward and in_side, which other
 * components write. Awake fills any unassigned wheel references by child name. Start fits a box
 * collider, sets up the Rigidbody, wraps each wheel mesh in a holder that carries a WheelCollider,
 * and lowers the centre of mass. FixedUpdate turns the inputs into motor torque on every listed
 * wheel and eased steering on the front ones, adds downward forces and spins the meshes.
 * LateUpdate then moves each mesh to its collider's pose.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoCar : MonoBehaviour
{
    /// <summary>
    /// Rigidbody speed magnitude, rewritten each FixedUpdate; AutoCarPath compares it with its
    /// maxSpeed to decide throttle.
    /// </summary>
    public float curSpeed;
    public GameObject tagWheelFrontLeft;
    public GameObject tagWheelFrontRight;
    public GameObject tagWheelBackLeft;
    public GameObject tagWheelBackRight;

    Rigidbody rb;
    /// <summary>
    /// Throttle, multiplied by totalEngineTorque; AutoCarPlayer writes -1, 0 or 1, so negative
    /// values drive in reverse.
    /// </summary>
    public float in_forward;
    /// <summary>
    /// Steering input scaled by 25 degrees, so 0.5 targets 12.5 degrees.
    /// </summary>
    internal float in_side;
    /// <summary>
    /// Actual front-wheel angle, eased toward the target rather than set at once.
    /// </summary>
    float curSteerAngle;
    /// <summary>
    /// Accumulated spin applied as the X Euler angle of every wheel mesh.
    /// </summary>
    float wheelRot;

    List<AutoWheel> wheels = new List<AutoWheel>();
    /// <summary>
    /// Distance the centre of mass is lowered in Start.
    /// </summary>
    public float comyoff = 0.9f;

    public float totalEngineTorque = 1000f;

    void Awake()
    {
        if (tagWheelBackRight == null)
        {
            tagWheelBackRight = findChildGo("Tire_Rear_Right");
        }

        if (tagWheelBackLeft == null)
        {
            tagWheelBackLeft = findChildGo("Tire_Rear_Left");
        }

        if (tagWheelFrontLeft == null)
        {
            tagWheelFrontLeft = findChildGo("Tire_Front_Left");
        }

        if (tagWheelFrontRight == null)
        {
            tagWheelFrontRight = findChildGo("Tire_Front_Right");
        }
    }

    /// <summary>
    /// Returns the named child's GameObject, or null when there is none; addWheel then skips that
    /// wheel.
    /// </summary>
    GameObject findChildGo(string s)
    {
        var tg = transform.FindChild(s);

        if (tg == null)
            return null;

        return tg.gameObject;
    }

    // Use this for initialization
    void Start()
    {
        // setup a "box-trigger-collider" that is fit to our model

        gameObject.SetupFitBoxColliderToChildren();  

        // modify it a little bit
        Vector3 center = gameObject.GetComponent<BoxCollider>().center;
        // Vector3 is a struct, so the raised centre must be written back to the collider.
        center.y += 0.3f;
        gameObject.GetComponent<BoxCollider>().center = center;

        // setup rigidbody
        rb = gameObject.GetComponent<Rigidbody>();

        // Reuses an existing Rigidbody and only adds one when missing.
        if (rb == null)
        {
            rb = gameObject.AddComponent<Rigidbody>();
        }

        // rigidbody settings
        rb.mass = 1100;
        rb.drag = 0.5f;
        rb.angularDrag = 0.9f;

        // wheels
        addWheel(tagWheelFrontLeft, true);
        addWheel(tagWheelFrontRight, true);
        addWheel(tagWheelBackLeft, false);
        addWheel(tagWheelBackRight, false);

        // center of mass offset
        Vector3 com = rb.centerOfMass;
        // With the default 0.9, the centre of mass moves 0.9 units below the one Unity computed.
        com.y -= comyoff;
        rb.centerOfMass = com;
    }

    /// <summary>
    /// Inserts a holder between the mesh and its parent, copying the mesh's local transform, and
    /// resets the mesh to identity under it. The WheelCollider goes on the holder and the AutoWheel
    /// on the mesh, so FixedUpdate can rotate the mesh without turning the collider. A null mesh
    /// adds nothing, so the list can hold fewer than four wheels.
    /// </summary>
    void addWheel(GameObject go, bool bFront)
    {
        if (go == null)
            return;

        GameObject goh;

        // move it under a new GO holder
        {
            goh = new GameObject(go.name + "_holder");

            goh.transform.SetParent(go.transform.parent);

            goh.transform.localPosition = go.transform.localPosition;
            goh.transform.localRotation = go.transform.localRotation;
            goh.transform.localScale = go.transform.localScale;

            go.transform.SetParent(goh.transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
        }

        AutoWheel wh = go.AddComponent<AutoWheel>();

        // wheel collider
        var wc = goh.AddComponent<WheelCollider>();
        // FixedUpdate and LateUpdate reach the collider only through this link.
        wh.wc = wc;

        wh.wc.mass = 300;
        wh.wc.radius = 0.43f;
        wh.wc.suspensionDistance = 0.2f;
        wh.wc.wheelDampingRate = 0.1f;
        // JointSpring is a struct; edit a copy and assign it back.
        JointSpring js = wh.wc.suspensionSpring;
        js.spring = 80000;
        wh.wc.suspensionSpring = js;


        wh.bFront = bFront;

        // Uses 30 substeps below 5 units per second and 10 above it.
        wh.wc.ConfigureVehicleSubsteps(5.0f, 30, 10);

        wheels.Add(wh);
    }

    // Update is called once per frame
    void LateUpdate()
    {

        // visul wheels position
        foreach (var wheel in wheels)
        {
            Vector3 pos;
            Quaternion quat;

            // Only the position is used; FixedUpdate sets the mesh rotation itself.
            wheel.wc.GetWorldPose(out pos, out quat);

            // Child 0 of the holder is the mesh that addWheel moved under it.
            wheel.wc.gameObject.transform.GetChild(0).transform.position = pos;
        }

    }

    void FixedUpdate()
    {
        float curEngineTorque = 0;

        // With the default 1000, full throttle gives every wheel 1000 torque.
        curEngineTorque = in_forward * totalEngineTorque;

        // steering
        float desiredSteering;
        float steerAngle = 25f;

        desiredSteering = in_side * steerAngle;

        // Changes by at most 45 degrees per second; with 0.02 s steps that is 0.9 degrees a step,
        // so reaching full 25-degree lock takes about 0.56 s.
        curSteerAngle = Mathf.MoveTowardsAngle(curSteerAngle, desiredSteering, Time.deltaTime * 45f);

        // speed
        Vector3 vel = rb.velocity;
        // The downward force below grows with this speed: 10000 at rest and 30000 at speed 20.
        curSpeed = vel.magnitude;

        // force down
        rb.AddForce(((10) + curSpeed) * Vector3.up * -1 * 1000);

        float avgWheelRPM = 0;

        // Every wheel gets the same torque; only front wheels also steer.
        for (int i = 0; i < wheels.Count; i++)
        {
            var wheel = wheels[i];

            wheel.wc.motorTorque = curEngineTorque;

            if (wheel.bFront == true)
            {
                wheel.wc.steerAngle = curSteerAngle;

                // The mesh angle comes from wheelRot and curSteerAngle, not from the collider
                // pose.
                wheel.transform.localEulerAngles = new Vector3(wheelRot, curSteerAngle, 0);
            }
            else
            {
                wheel.transform.localEulerAngles = new Vector3(wheelRot, 0, 0);
            }

            avgWheelRPM += wheel.wc.rpm;
        }

        avgWheelRPM = avgWheelRPM / wheels.Count;

        // An average of 100 rpm adds 10 degrees of mesh spin per step.
        wheelRot += avgWheelRPM * 0.1f;

        if (UITestFollowPath.Singleton != null)
            UITestFollowPath.Singleton.setCurSpeed("Cur speed: " + curSpeed);

        // A second downward push along the car's own down axis, 500 per unit of speed, so 5000 at
        // speed 10.
        rb.AddForce(-transform.up * 500 * rb.velocity.magnitude);

    }

    /// <summary>
    /// Aims at nextPos. The angle to it in the car's local frame is clamped to ±30 degrees and
    /// divided by 30, so a point 15 degrees right gives in_side 0.5. Throttle falls as steering
    /// grows (full lock gives 0.1) and is zero at or above maxSpeed.
    /// </summary>
    internal void steerTowards(Vector3 nextPos, float maxSpeed = 4.0f)
    {
        Vector3 directionToTarget = (transform.position - nextPos);

        Vector3 vecToNext = directionToTarget.normalized;
        float distToNext = directionToTarget.magnitude;

        Vector3 forwardVector = transform.forward;

        float dotToNext = Vector3.Dot(forwardVector, vecToNext);

        Vector3 dirRelative = transform.InverseTransformPoint(nextPos);

        Vector3 directionLocal = dirRelative.normalized;

        // Atan2(x, z) measures from the local forward axis, positive to the right.
        float atan = Mathf.Atan2(directionLocal.x, directionLocal.z);

        float dego = atan * Mathf.Rad2Deg;

        float maxAngle = 30;
        float clampedAngle = Mathf.Clamp(dego, -maxAngle, maxAngle);


        this.in_side = clampedAngle / maxAngle;

        float steer = Mathf.Abs(this.in_side);

        if (curSpeed < maxSpeed)
        {
            this.in_forward = 1 - steer * 0.9f;

        }
        else
        {
            this.in_forward = 0;
        }

        Debug.DrawLine(transform.position, nextPos, Color.yellow, 0.1f);
        Debug.DrawLine(transform.position + Vector3.up, nextPos + Vector3.up, Color.yellow, 0.1f);
    }
}
