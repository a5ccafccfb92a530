/*
 * Runs a five-day reward strip. Start builds the entries by cloning the first one, and a refresh
 * every quarter second rebuilds the lock state and countdown text from PlayerPrefs. Two keys carry
 * state between sessions: "NextRewardID" holds the index of the next claimable reward, and
 * "PlayerID" holds the binary-encoded time when that reward unlocks. Claiming the matching reward
 * pays its value through CarPresenter, advances the index with wraparound, and moves the unlock
 * time one day ahead.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class WindowDailyRewards : MonoBehaviour
{
    public Text txtNextReward;
    public DailyReward firstReward;

    private float delayRefresh = 0;

    /// <summary>
    /// Cached copy of "NextRewardID", read again from PlayerPrefs on each click.
    /// </summary>
    private int nextRewardID = -1;

    List<DailyReward> rewards = new List<DailyReward>();

    void Start()
    {
        rewards.Add(firstReward);

        firstReward.window = this;

        // The scene's own entry is reward 0, worth 100, and the four clones follow in order, so
        // each list index equals its reward ID.
        firstReward.setValue(100);
        addReward("Day 2", 200);
        addReward("Day 3", 500);
        addReward("Day 4", 1000);
        addReward("Day 5", 2000);
        

        updateElapsedTime();
    }

    // Update is called once per frame
    void Update()
    {
        // Limits the countdown refresh to once every 0.25 seconds instead of every frame.
        delayRefresh -= Time.deltaTime;

        if (delayRefresh > 0)
        {
            return;
        }

        delayRefresh = 0.25f;

        updateElapsedTime();
    }





    public void onClickedCloseDailyRewards()
    {
        this.gameObject.active = false;

        if (CarPresenter.instance != null)
        {
            CarPresenter.instance.onDailyRewardsClosed();
        }
    }

    internal void onRewardClicked(DailyReward dr)
    {
        nextRewardID = PlayerPrefs.GetInt("NextRewardID");

        if (dr.isLocked())
        {
            if (UICanvasYesNoFree.Singleton != null)
            {
                UICanvasYesNoFree.Singleton.showMenuInfoBox(WindowYesNoFreeSource.Garage, "This reward is not ready yet, please try again later!");
            }

            Debug.Log("Clicked locked reward!");

            return;
        }

        // IndexOf returns -1 for an entry this window did not build, and such an entry is ignored.
        int rID = rewards.IndexOf(dr);

        if (rID < 0)
        {
            return;
        }

        if (rID == nextRewardID)
        {
            CarPresenter.instance.addMoney(dr.value);

            // Wraps after the fifth reward, so claiming ID 4 sets the next ID to 0.
            nextRewardID++; nextRewardID %= 5;
            PlayerPrefs.SetInt("NextRewardID", nextRewardID);

            // Stores the unlock moment, not the claim moment, so right after a claim the countdown
            // starts near 23:59:59.
            setLastOpenDate(System.DateTime.Now + new System.TimeSpan(1, 0, 0, 0));

            updateElapsedTime();
        }
        else
        {
            if (rID < nextRewardID)
            {
                Debug.Log("Already taken reward.");
            }
            else
            {
                Debug.Log("Reward not yet ready.");
            }
        }
    }

    private void setFirstRewardAvailable()
    {
        txtNextReward.text = "Your first reward is waiting for you!";

        nextRewardID = 0;

        PlayerPrefs.SetInt("NextRewardID", 0);

        lockAllRewards();
        removeNextRewardLock(0);
    }

    private void lockAllRewards()
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            DailyReward dr = rewards[i];

            dr.setLocked(true);
        }
    }

    private void removeNextRewardLock(int selID)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            DailyReward dr = rewards[i];

            if (selID == i)
            {
                dr.setLocked(false);
            }
        }
    }

    void updateElapsedTime()
    {
        string lod = PlayerPrefs.GetString("PlayerID");

        // An empty "PlayerID" means no reward has been claimed yet, so only reward 0 is opened.
        if (lod.Length == 0)
        {
            setFirstRewardAvailable();
            return;
        }

        int nextID = PlayerPrefs.GetInt("NextRewardID");

        lockAllRewards();

        // Entries before the next ID are shown as taken; after a wrap to 0, none are.
        for (int i = 0; i < nextID; i++)
        {
            rewards[i].markAsAlreadyTaken();
        }

        System.DateTime dtNow = System.DateTime.Now;
        Int64 lodAsLong = System.Convert.ToInt64(lod);
        System.DateTime dtLod = System.DateTime.FromBinary(lodAsLong);

        // Positive while the unlock time is still ahead, negative once it has passed.
        System.TimeSpan ts = dtLod.Subtract(dtNow);

        if (ts.TotalMilliseconds < 0.0)
        {
            txtNextReward.text = "Your next reward is waiting for you!";

            removeNextRewardLock(nextID);

            return;
        }
        
        string displaymins = (ts.Minutes).ToString();
        if (displaymins.Length < 2) { displaymins = "0" + displaymins; }

        string displayseconds = ts.Seconds.ToString();
        if (displayseconds.Length < 2) { displayseconds = "0" + displayseconds; }

        // Hours come from the truncated total, so a span over a day still reads correctly, for
        // example 25 h 3 min 7 s shows as 25:03:07.
        string res = string.Format("{0}:{1}:{2}", (int)ts.TotalHours, displaymins, displayseconds);

        txtNextReward.text = "Next reward in: " + res;
    }

    private void setLastOpenDate(System.DateTime dt)
    {
        PlayerPrefs.SetString("PlayerID", dt.ToBinary().ToString());
    }

    private DailyReward addReward(string s, int value)
    {
        DailyReward dr = GameObject.Instantiate<DailyReward>(firstReward);

        dr.window = this;

        // SetParent keeps the world transform by default, so the local scale is set back to one
        // afterwards.
        dr.transform.SetParent(firstReward.transform.parent);
        dr.transform.localScale = Vector3.one;

        dr.setLabel(s);
        dr.setValue(value);

        rewards.Add(dr);

        return dr;
    }
}
