using UnityEngine;

public class UICanvasDailyRewards : MonoBehaviour
{
    public static UICanvasDailyRewards Singleton;
    public WindowDailyRewards window_dailyRewards;

    void Awake()
    {
        Singleton = this;
        // Starts hidden. Only showDailyRewardsSafe shows it.
        window_dailyRewards.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing while Module_GUIDailyRewards is not loaded.
    /// </summary>
    public static void showDailyRewardsSafe()
    {
        if (Singleton != null)
        {
            Singleton.window_dailyRewards.gameObject.SetActive(true);
        }
    }

    public static void hideDailyRewardsSafe()
    {
        if (Singleton != null)
        {
            Singleton.window_dailyRewards.gameObject.SetActive(false);
        }
    }
}
