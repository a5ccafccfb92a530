using UnityEngine;

/// <summary>
/// Per-wheel data filled in by AutoCar.addWheel: the collider on the holder, and whether this wheel
/// steers.
/// </summary>
public class AutoWheel : MonoBehaviour
{
    internal WheelCollider wc;

    public bool bFront;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
