/*
 * Maps held keys to AutoCar inputs each frame: W and S add ±1 to throttle, D and A add ±1 to
 * steering, and opposite keys cancel to 0.
 */
using UnityEngine;

public class AutoCarPlayer : MonoBehaviour
{

    public AutoCar ac;

    // Use this for initialization
    void Start()
    {
        ac = GetComponent<AutoCar>();
    }

    // Update is called once per frame
    void Update()
    {

        float f = 0;
        float s = 0;

        if (Input.GetKey(KeyCode.W))
        {
            f++;
        }

        if (Input.GetKey(KeyCode.S))
        {
            f--;
        }

        if (Input.GetKey(KeyCode.D))
        {
            s++;
        }

        if (Input.GetKey(KeyCode.A))
        {
            s--;
        }

        // Both inputs are overwritten every frame, so releasing the keys zeroes them.
        ac.in_forward = f;
        ac.in_side = s;
    }
}
