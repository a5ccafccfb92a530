/*
 * Drives the in-game HUD: Awake hides the distance, time and goal texts and the pause menu, and
 * the setText methods reveal and fill them. Each frame Update derives the static bPaused flag from
 * whether the pause menu is shown and passes it to TimeScaleControl, so pausing is just toggling
 * that menu. Button handlers forward to PlayerCarRef.cb when it is set, to the camera changer, or
 * to the pause menu. The goal text hides itself after a timer that only runs while unpaused.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICanvasInGame : MonoBehaviour
{    
    public static bool bPaused;
    public static UICanvasInGame Singleton = null;
    public UIPauseMenu menu_pause;
    public Text txtDistance;
    public Text txtTimeLeft;
    public Text txtGoalText;
    public Text inGameMoney;
    /// <summary>
    /// Seconds left before the goal text hides; -1 means no countdown, and a negative showTime
    /// keeps the text up until the next setTextMission.
    /// </summary>
    float remGoalShowTime;

    void Awake() {
        Singleton = this;
        txtDistance.gameObject.SetActive(false);
        txtGoalText.gameObject.SetActive(false);
        txtTimeLeft.gameObject.SetActive(false);
        menu_pause.gameObject.SetActive(false);
        refreshMoney();
    }

    public void refreshMoney()
    {
        inGameMoney.text = "" + PlayerCars.getMoney();
    }

    public void onClickedPause() {
        
        menu_pause.gameObject.SetActive(!menu_pause.gameObject.activeSelf);
    }

    public void onClickedBackLight()
    {
        if (PlayerCarRef.cb != null)
        {
            PlayerCarRef.cb.toggleBackLights();
        }
    }

    public void onClickedHydra_Front_Right()
    {
        if (PlayerCarRef.cb != null)
        {
            PlayerCarRef.cb.onClickedHydra_Front_Right();
        }
    }

    public void onClickedHydra_Front_Left()
    {
        if (PlayerCarRef.cb != null)
        {
            PlayerCarRef.cb.onClickedHydra_Front_Left();
        }
    }

    public void onClickedHydra_Back_Right()
    {
        if (PlayerCarRef.cb != null)
        {
            PlayerCarRef.cb.onClickedHydra_Back_Right();
        }
    }

    public void onClickedHydra_Back_Left()
    {
        if (PlayerCarRef.cb != null)
        {
            PlayerCarRef.cb.onClickedHydra_Back_Left();
        }
    }

    public void onClickedHydra_All()
    {
        if (PlayerCarRef.cb != null)
        {
            PlayerCarRef.cb.onClickedHydra_All();
        }
    }

    public void onClickedClosePauseMenu()
    {
        
        // Daily rewards are hidden first, so resuming also closes a rewards panel opened from the
        // Bonus button.
        UICanvasDailyRewards.hideDailyRewardsSafe();
        menu_pause.gameObject.SetActive(false);
    }

    public void onClickedCamera()
    {
        if (CameraChangerScript.Singleton != null)
        {
            CameraChangerScript.Singleton.scrollCamera(1);
        }    
    }

    // Use this for initialization
    void Start () {
        refreshMoney();
    }
	
	// Update is called once per frame
	void Update () {

        if (menu_pause.gameObject.activeSelf) {
            bPaused = true;

        }
        else
        {
            bPaused = false;
        }
        // Called every frame, not only when the flag changes.
        TimeScaleControl.OnPauseChange(bPaused);
        
        // Example: showTime 3 hides the text once about 3 unpaused seconds of deltaTime have been
        // subtracted; from the field's initial 0, the first frame just drops it to -1.
        if (!bPaused && remGoalShowTime >= 0f)
        {
            remGoalShowTime -= Time.deltaTime;
            if (remGoalShowTime <= 0f)
            {
                txtGoalText.gameObject.SetActive(false);
                remGoalShowTime = -1f;
            }
        }
    }

    public void setTextTimeLeft(string s, Color c)
    {
        txtTimeLeft.gameObject.SetActive(true);
        txtTimeLeft.text = s;
        txtTimeLeft.color = c;
    }

    internal void setTextRemDist(string v)
    {
        txtDistance.gameObject.SetActive(true);
        txtDistance.text = v;
    }

    internal void setTextMission(string v, float showTime, Color c)
    {
        txtGoalText.gameObject.SetActive(true);
        remGoalShowTime = showTime;
        txtGoalText.text = v;
        txtGoalText.color = c;
    }
}
