/*
 * Wraps Unity Ads: it initializes once with a configured ID, shows normal or rewarded videos, and
 * reports results. Both show methods set bShowingAd and freeze game time with a time scale of 0.
 * The shared genericAdCallback restores time scale 1, clears the flag, and dispatches to
 * per-result helpers that forward to adHandler. Finished or skipped ads stamp LastAdTime, which
 * CanShowNormalAd uses to space normal ads at least AdInterval seconds apart.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MyAdsConfig {
    public static string adsID = "YOUR_GAME_ID";
}


public class MyAdsLib : MonoBehaviour {

    /// <summary>
    /// A function delegate to handle results of ad being shown
    /// </summary>
    public delegate void AdResultHandler(MyAdResult message);

    public static AdResultHandler adHandler;

    public static float LastAdTime = -1f;
    public static float AdInterval = 300f;
    
    public static bool bShowingAd;

    void Start()
    {
		bool bTest = false;

        if (Advertisement.isInitialized == false)
        {
		    Advertisement.Initialize(MyAdsConfig.adsID, bTest);
        }
    }

    public static bool CanShowNormalAd () {

        // A negative LastAdTime means no ad has finished or been skipped yet, so the first ad is
        // allowed. Otherwise, for example, an ad at 100 s with an interval of 300 allows the next
        // one from 400 s. Real time is used because it keeps running while timeScale is 0.
        if (Time.realtimeSinceStartup - LastAdTime >= AdInterval || LastAdTime < 0 )
            return true;

        return false;
    }

    public static void showNormalAddIfCanWithRandomChance ( int ch ) {

        if ( CanShowNormalAd() == false )
            return;

        showNormalAd ();
    }

    static System.Action<ShowResult> dl;
    
    public static void showNormalAd () {

        // Clears any handler left by a rewarded video, so a normal ad's result reaches no
        // callback.
        adHandler = null;

        bShowingAd = true;
                
        // Game time stays frozen until genericAdCallback runs.
        Time.timeScale = 0;

        ShowOptions so = new ShowOptions();
        so.resultCallback = genericAdCallback;
                
        Advertisement.Show("video", so);
    }

    private static void adCallback_finished()
    {
        LastAdTime = Time.realtimeSinceStartup;

        if (adHandler != null)
            adHandler(MyAdResult.Finished);
    }

    private static void adCallback_skipped()
    {
        LastAdTime = Time.realtimeSinceStartup;

        if (adHandler != null)
            adHandler(MyAdResult.Skipped);
    }

    /// <summary>
    /// A failure leaves LastAdTime unchanged, so it does not restart the interval.
    /// </summary>
    private static void adCallback_failed()
    {
        if (adHandler != null)
            adHandler(MyAdResult.Failed);
    }

    static void genericAdCallback ( ShowResult res ) {
        
        // The flag and time scale are reset for every result, before any handler is called.
        bShowingAd = false;
                
        Time.timeScale = 1;

        switch ( res ) {

            case ShowResult.Failed:                
                adCallback_failed ();
            break;

            case ShowResult.Finished:
                adCallback_finished ();
            break;

            case ShowResult.Skipped:
                adCallback_skipped ();
            break;
        }
    }

    /// <summary>
    /// Shows reward video with a 'handler' when the video is finished
    /// </summary>
    /// <param name="vHandler">
    /// A <see cref="AdResultHandler"/>
    /// </param>
    public static void showRewardVideo(AdResultHandler vHandler)
    {
        // Replaces any earlier handler; showNormalAd clears it, so later normal ads do not report
        // to it.
        adHandler = vHandler;

        bShowingAd = true;

        Time.timeScale = 0;

        ShowOptions so = new ShowOptions();
        so.resultCallback = genericAdCallback;

        Advertisement.Show("rewardedVideo", so);
    }

    void Update()
    {
    }
}
