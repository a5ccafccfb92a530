/*
 * Holds one static CarBridge reference shared through the class itself.
 */
using UnityEngine;

public class PlayerCarRef : MonoBehaviour
{
    public static CarBridge cb;
}
