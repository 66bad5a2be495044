// Stand-in for the ad service: no rewarded video is ever loaded unless a test's own call loads
// one, and showing one only logs it.
using System;
using UnityEngine;

public class AdsManager : Singleton<AdsManager>
{
    public bool showRevive;

    public string killername;

    public int spinnerRank;

    bool rewardedLoaded;

    /// <summary>
    /// For tests only.
    /// </summary>
    public void LoadRewardedForTest()
    {
        rewardedLoaded = true;
    }

    public bool IsRewardedReady()
    {
        return rewardedLoaded;
    }

    public void ShowRewarded(string placement, bool revive, Action onRewarded, bool doubleReward, bool skin, bool endOfMatch, bool win)
    {
        Debug.Log("Rewarded video shown: " + (win ? "win" : "lose"));
    }
}
