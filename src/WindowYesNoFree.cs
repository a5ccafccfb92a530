/*
 * Handles the buttons of a shared message box whose meaning depends on the static
 * UICanvasYesNoFree.lastSrc, which is set elsewhere before the box is shown. The setup methods
 * pick one of three layouts by switching buttons on or off and setting the confirm label. The
 * chosen type is passed on to whichever handler receives the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class WindowYesNoFree : MonoBehaviour {
    /// <summary>
    /// Layout currently set up, passed to the CarPresenter and UIPauseMenu callbacks.
    /// </summary>
    public MessageBoxType type;

    public GameObject button_watchAdd;

    public GameObject button_yes;
    public GameObject button_no;

    public Text txtYes;

    // Use this for initialization
    void Start () {
	
	}
	


    public void clickedYes()
    {
        if (UICanvasYesNoFree.lastSrc == WindowYesNoFreeSource.BackToMainMenu)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene("CarPresentation");
        }
        else if (UICanvasYesNoFree.lastSrc == WindowYesNoFreeSource.Restart)
        {
            CarPresenter.instance.restartCurrentLevel();
        }
        else if (UICanvasYesNoFree.lastSrc == WindowYesNoFreeSource.MoneyForAd)
        {
            // The reward is granted later, in adHandlerMoneyForAd, once the ad reports its
            // outcome.
            MyAdsLib.showRewardVideo(adHandlerMoneyForAd);
        }
        else if (UICanvasYesNoFree.lastSrc == WindowYesNoFreeSource.Garage)
        {
            CarPresenter.instance.onWindowYesNoFree_Yes(type);
        }
    }

    /// <summary>
    /// Only a finished ad pays 100 coins; a skipped ad does nothing, and a failed one shows a retry
    /// message.
    /// </summary>
    void adHandlerMoneyForAd(MyAdResult r)
    {
        switch (r)
        {
            case MyAdResult.Finished:

                    PlayerCars.addMoney(100);
                    UICanvasYesNoFree.Singleton.showMenuInfoBox(WindowYesNoFreeSource.Garage, "You have received extra coins!");
                    if (CarPresenter.instance != null)
                    {
                        CarPresenter.instance.refreshMoneyDisplay();
                    }

            break;

            case MyAdResult.Skipped:

            break;

            case MyAdResult.Failed:

                UICanvasYesNoFree.Singleton.showMenuInfoBox(WindowYesNoFreeSource.Garage, "Ad not available right now, please try again later.");

            break;
        }
    }

    public void clickedNo()
    {
        // Declining a return to the main menu needs no action.
        if (UICanvasYesNoFree.lastSrc == WindowYesNoFreeSource.BackToMainMenu)
        {
        }
        else if (UICanvasYesNoFree.lastSrc == WindowYesNoFreeSource.Restart)
        {
            // A refused restart is reported to UIPauseMenu, while the ad and garage cases go to
            // CarPresenter.
            UIPauseMenu.Singleton.onWindowYesNoFree_No(type, UICanvasYesNoFree.lastSrc);
        }
        else if (UICanvasYesNoFree.lastSrc == WindowYesNoFreeSource.MoneyForAd)
        {
            CarPresenter.instance.onWindowYesNoFree_No(type, UICanvasYesNoFree.lastSrc);
        }
        else if (UICanvasYesNoFree.lastSrc == WindowYesNoFreeSource.Garage)
        {
            CarPresenter.instance.onWindowYesNoFree_No(type, UICanvasYesNoFree.lastSrc);
        }
    }

    public void clickedFree()
    {
        // Forwarded whatever lastSrc is.
        CarPresenter.instance.onWindowYesNoFree_Free(type);
    }


    internal void setupAsInfoBox()
    {
        type = MessageBoxType.Info;

        // The info layout keeps only the confirm button, relabelled "Ok".
        button_no.gameObject.active = false;
        button_watchAdd.gameObject.active = false;
        txtYes.text = "Ok";
    }

    internal void setupAsYesNo()
    {
        type = MessageBoxType.YesNo;

        button_watchAdd.gameObject.active = false;
        button_no.gameObject.active = true;
        txtYes.text = "Yes";
    }

    internal void setupAsYesNoFree()
    {
        type = MessageBoxType.YesNoFree;

        button_no.gameObject.active = true;
        button_watchAdd.gameObject.active = true;
        txtYes.text = "Yes";
    }
}
