/*
 * Shows a shared dialog either as an info box or as a yes/no prompt with an optional third ad
 * choice, using the WindowYesNoFree component on menu_yesNoFree to set its layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICanvasYesNoFree : MonoBehaviour
{
    public static UICanvasYesNoFree Singleton;
    /// <summary>
    /// Records which action opened the dialog, overwritten on every show, so code handling the
    /// answer can read it.
    /// </summary>
    public static WindowYesNoFreeSource lastSrc;
    public Text text_yesNoFree;
    public GameObject menu_yesNoFree;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Awake()
    {
        Singleton = this;
    }

    public void showMenuInfoBox(WindowYesNoFreeSource src, string txt)
    {
        lastSrc = src;
        text_yesNoFree.text = txt;
        WindowYesNoFree w = menu_yesNoFree.GetComponent<WindowYesNoFree>();
        w.setupAsInfoBox();
        menu_yesNoFree.SetActive(true);    
    }

    public void showMenuYesNoFree(WindowYesNoFreeSource src, string txt, bool canWatchAdd)
    {
        lastSrc = src;
        text_yesNoFree.text = txt;
        WindowYesNoFree w = menu_yesNoFree.GetComponent<WindowYesNoFree>();
        // canWatchAdd selects the three-choice layout; false gives plain yes/no.
        if (canWatchAdd)
        {
            w.setupAsYesNoFree();
        }
        else
        {
            w.setupAsYesNo();
        }
        menu_yesNoFree.SetActive(true);
    }

    internal void hideYesNoFree()
    {
        menu_yesNoFree.SetActive(false);
    }
}
