using UnityEngine;

public class RemoveOutsideEditor : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Destroys the object at Start every time the component runs. Removal happens at the end
        // of the frame.
        Destroy(gameObject);
    }
}
