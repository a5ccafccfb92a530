/*
 * Keeps one loading overlay reachable through static show and hide calls, which do nothing before
 * any instance has woken.
 */
using UnityEngine;

public class UILoadingScreen : MonoBehaviour
{
    public static UILoadingScreen Singleton;
    void Awake()
    {
        Singleton = this;
        // The root starts hidden while its first child is activated, so showing the root reveals
        // it.
        gameObject.SetActive(false);
        if (transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }    
    }

    public static void showLoadingScreen()
    {
        if (Singleton != null)
        {
            Singleton.gameObject.SetActive(true);
        }
    }

    public static void hideLoadingScreen()
    {
        if (Singleton != null)
        {
            Singleton.gameObject.SetActive(false);
        }
    }
	
}
