using UnityEngine;

public class RemoveInGame : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Placeholder object. Destroy takes effect at the end of the frame, so other code may
        // still see it this frame.
        Destroy(gameObject);
    }
}
