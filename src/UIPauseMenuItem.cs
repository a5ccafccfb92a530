using UnityEngine;
using UnityEngine.UI;

public class UIPauseMenuItem : MonoBehaviour {
    public UIPauseMenu owner;
    public Text txt;
    public Image img;
    public PauseButtonType bt;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    internal void setLabel(string label)
    {
        txt.text = label;
    }

    /// <summary>
    /// owner is assigned by UIPauseMenu.addItem. The item passes itself so the menu can read bt.
    /// </summary>
    public void onClickedButton()
    {
        owner.onClicked(this);
    }

    public void setSprite(Sprite s)
    {
        img.sprite = s;
    }
}
