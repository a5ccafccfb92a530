/*
 * Holds the options menu as a scene singleton; Awake starts it hidden and toggleOptions flips its
 * visibility, doing nothing if no menu is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICanvasOptions : MonoBehaviour
{
    public static UICanvasOptions Singleton;
    public UIOptionsMenu menu_options;

    void Awake()
    {
        Singleton = this;
        menu_options.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    internal void toggleOptions()
    {
        if (menu_options != null)
        {
            menu_options.gameObject.SetActive(!menu_options.gameObject.activeSelf);
        }
    }
}
