/*
 * Steers an AutoCar around a closed Polyline by writing its inputs each frame, aiming at node
 * curNode. When that node is within 10 units and behind the car, it moves to the next node and
 * skips steering for that frame.
 */
using UnityEngine;

public class AutoCarPath : MonoBehaviour
{
    public Polyline p;
    public int curNode;
    AutoCar car;
    public float maxSpeed = 10;

    void Start()
    {
        car = GetComponent<AutoCar>();
    }

    void Update()
    {
        Vector3 nextPos = p.getPointWorld(curNode);

        Vector3 directionToTarget = (transform.position - nextPos);

        Vector3 vecToNext = directionToTarget.normalized;
        float distToNext = directionToTarget.magnitude;

        Vector3 forwardVector = transform.forward;

        float dotToNext = Vector3.Dot(forwardVector, vecToNext);

        // directionToTarget points from the node to the car, so a positive dot means the node is
        // behind; a node straight behind gives 1.
        if (dotToNext > 0.25f && distToNext < 10)
        {
            curNode++;
            // Wraps to node 0 after the last one, so the path loops.
            curNode %= p.getPointsCount();

            return;
        }


        Vector3 dirRelative = transform.InverseTransformPoint(nextPos);
        
        Vector3 directionLocal = dirRelative.normalized;

        float atan = Mathf.Atan2(directionLocal.x, directionLocal.z);

        float dego = atan * Mathf.Rad2Deg;

        float maxAngle = 30;
        float clampedAngle = Mathf.Clamp(dego, -maxAngle, maxAngle);


        float finalSteer = clampedAngle / maxAngle;

        car.in_side = finalSteer;

        // Full throttle below maxSpeed, otherwise coasting; UITestFollowPath changes maxSpeed.
        if (car.curSpeed < maxSpeed)
        {
            car.in_forward = 1;

        }
        else
        {
            car.in_forward = 0;
        }

        Debug.Log("Dot to next: " + dotToNext + " angle to next " + dego);
    }
}
