/*
 * Builds the pause menu at Start by cloning a hidden template item five times, then acts on the
 * clicked item's button type. Every choice except Resume first shows a normal ad when MyAdsLib
 * allows one. Restart and Go to menu then ask for confirmation in the yes/no dialog, tagged with a
 * source naming the action, while Options and Bonus open their panels directly.
 */
using UnityEngine;

public class UIPauseMenu : MonoBehaviour {
    public static UIPauseMenu Singleton;
    public UIPauseMenuItem pfbItem;
    public Sprite spriteResume;
    public Sprite spriteRestart;
    public Sprite spriteMenu;
    public Sprite spriteBonus;
    public Sprite spriteOptions;
    void Awake()
    {
        Singleton = this;
    }

	// Use this for initialization
	void Start () {
        // The template stays in the scene only as the model to clone; hiding it keeps it out of
        // the list.
        pfbItem.gameObject.SetActive(false);
        addItem("Resume", PauseButtonType.Resume, spriteResume);
        addItem("Restart", PauseButtonType.Restart, spriteRestart);
        addItem("Go to menu", PauseButtonType.GoToMenu, spriteMenu);
        addItem("Bonus", PauseButtonType.Bonus, spriteBonus);
        addItem("Options",PauseButtonType.Options,spriteOptions);
    }

    private void addItem(string label, PauseButtonType bt, Sprite sprite)
    {
        UIPauseMenuItem it = Instantiate(pfbItem);
        // Clones share the template's parent, so their order on screen follows the order of the
        // addItem calls; scale is reset to one after reparenting.
        it.gameObject.transform.SetParent(pfbItem.transform.parent);
        it.gameObject.transform.localScale = Vector3.one;
        it.gameObject.SetActive(true);
        // owner lets the item's button call back into onClicked.
        it.owner = this;
        it.bt = bt;
        it.setLabel(label);
        it.setSprite(sprite);

    }

    /// <summary>
    /// A No answer only closes the dialog.
    /// </summary>
    internal void onWindowYesNoFree_No(MessageBoxType msgType, WindowYesNoFreeSource lastSrc)
    {
        UICanvasYesNoFree.Singleton.hideYesNoFree();
    }
    
    internal void onClicked(UIPauseMenuItem it)
    {   
        switch (it.bt)
        {

            case PauseButtonType.Restart:
                if (MyAdsLib.CanShowNormalAd())
                {
                    MyAdsLib.showNormalAd();
                }
                // false picks the plain yes/no layout, so no ad choice is offered.
                UICanvasYesNoFree.Singleton.showMenuYesNoFree(WindowYesNoFreeSource.Restart, "Do you want to restart the drive?", false);
                break;

            case PauseButtonType.Resume:
                UICanvasInGame.Singleton.onClickedClosePauseMenu();
                break;

            case PauseButtonType.GoToMenu:
                if (MyAdsLib.CanShowNormalAd())
                {
                    MyAdsLib.showNormalAd();
                }
                UICanvasYesNoFree.Singleton.showMenuYesNoFree(WindowYesNoFreeSource.BackToMainMenu, "Do you want to go back to main menu?", false);
                break;

            case PauseButtonType.Options:
                if (MyAdsLib.CanShowNormalAd())
                {
                    MyAdsLib.showNormalAd();
                }
                UICanvasOptions.Singleton.toggleOptions();
                break;

            case PauseButtonType.Bonus:
                if (MyAdsLib.CanShowNormalAd())
                {
                    MyAdsLib.showNormalAd();
                }
                UICanvasDailyRewards.showDailyRewardsSafe();
                break;
        }
    }

    // Update is called once per frame
    void Update () {
	
	}
}
