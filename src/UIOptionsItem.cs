/*
 * Binds one dropdown to an integer setting named by varName: choosing an entry saves its index
 * through Settings, and setFromPrefs selects the index stored in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIOptionsItem : MonoBehaviour
{
    internal UIOptionsMenu owner;
    internal OptionsItemType bt;
    public Text txt;
    public Dropdown dd;
    public string varName;

    // Use this for initialization
    void Start()
    {
        dd.onValueChanged.AddListener(delegate {
            DropdownValueChanged(dd);
        });
    }

    void DropdownValueChanged(Dropdown change)
    {
        Settings.setSettingsInt(varName, change.value);
    }

    // Update is called once per frame
    void Update()
    {

    }

    internal void setLabel(string label)
    {
        txt.text = label;
    }

    internal void setOptions(string[] names)
    {
        dd.ClearOptions();
        // Entries keep the array order, so each name's position is the integer saved for it.
        dd.AddOptions(new System.Collections.Generic.List<string>(names));
    }

    internal void setVarName(string v)
    {
        varName = v;
    }

    internal void setFromPrefs()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, selecting the first entry.
        dd.value = PlayerPrefs.GetInt(varName);
    }
}
