using UnityEngine;

public class UIOptionsMenu : MonoBehaviour
{
    public UIOptionsItem pfbItem;

    void Awake()
    {
        // Filled on waking, so the items have started by the time the menu can be used. As in
        // UIPauseMenu, the hidden template is only the clone source and the items follow it in
        // call order.
        pfbItem.gameObject.SetActive(false);
        // Option indices are the stored values: Quality's are the engine's quality levels.
        addItem("Quality", OptionsItemType.Quality, QualitySettings.names);
        addItem("Weather", OptionsItemType.Weather, new string[] { "Off", "On" });
        addItem("Traffic", OptionsItemType.Traffic, new string[] { "Off", "On" });
        addItem("Damage simulation", OptionsItemType.DamageSimulation, new string[] { "Off", "On" });
    }

    private void addItem(string label, OptionsItemType bt, string[] options)
    {
        UIOptionsItem it = Instantiate(pfbItem);
        it.gameObject.transform.SetParent(pfbItem.transform.parent);
        it.gameObject.transform.localScale = Vector3.one;
        it.gameObject.SetActive(true);
        it.owner = this;
        it.bt = bt;
        it.setLabel(label);
        it.setOptions(options);
        // The type's name is the PlayerPrefs key that Settings uses.
        it.setVarName(bt.ToString());
        it.setFromPrefs();
    }
}
