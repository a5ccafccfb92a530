/*
 * One tile in the daily rewards window. It shows a coin value and a label and toggles a lock icon.
 * A click hands the tile to its window, which must be set first.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour {
    public Text txtLabel;
    public Image iconLock;
    public Image iconType;
    public Text txtValue;
    internal WindowDailyRewards window;
    public int value;

    // Use this for initialization
    void Start () {
		
	}

    public bool isLocked() { return iconLock.gameObject.active; }
    public void onClicked()
    {
        window.onRewardClicked(this);
    }
    internal void setValue(int v)
    {
        this.value = v;
        txtValue.text = "" + v + "C";
    }
    internal void setLabel(string s)
    {
        txtLabel.text = s;
    }

    /// <summary>
    /// Locking also shows the value and type icons, and unlocking leaves them as they are. That is
    /// why markAsAlreadyTaken hides them after calling this.
    /// </summary>
    internal void setLocked(bool v)
    {
        iconLock.gameObject.active = v;

        if(v)
        {
            txtValue.gameObject.active = true;
            iconType.gameObject.active = true;
        }
    }

    internal void markAsAlreadyTaken()
    {
        setLocked(false);

        txtValue.gameObject.active = false;
        iconType.gameObject.active = false;
    }
    
}
