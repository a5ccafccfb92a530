using UnityEngine;

public class TimeScaleControl
{
    /// <summary>
    /// Called every frame by UICanvasInGame. While an ad is shown, MyAdsLib owns the time scale.
    /// </summary>
    public static void OnPauseChange(bool bPaused)
    {
        if (MyAdsLib.bShowingAd)
        {
            return;
        }
        Time.timeScale = bPaused ? 0f : 1f;
    }

    /// <summary>
    /// The menu can be reached from a paused level, so it always starts with normal time.
    /// </summary>
    public static void OnCarPresenterAwake()
    {
        Time.timeScale = 1f;
    }
}
