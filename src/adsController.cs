/*
 * Wraps Unity Ads initialization, a plain video ad and a rewarded video ad. The rewarded ad's
 * callback runs only when the player watches the ad to the end.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public class adsController : genericSingletonClass<adsController>
{
    const string gameID = "YOUR_UNITY_ADS_GAME_ID";

    public Action callBackReward;

    /// <summary>
    /// Must run before IsVideoAdLoaded can return true, because that check requires
    /// Advertisement.isInitialized.
    /// </summary>
    public void adsInit()
    {
        Advertisement.Initialize(gameID);
    }

    public void showVideoAds()
    {
        Advertisement.Show("video");
    }

    /// <summary>
    /// Stores the callback and shows the rewarded placement only when IsVideoAdLoaded is true.
    /// Otherwise nothing is shown and the callback is never called.
    /// </summary>
    public void ShowRewardedVideoAds(Action callback)
    {
        if (IsVideoAdLoaded())
        {
            ShowOptions options = new ShowOptions();
            callBackReward = callback;
            options.resultCallback = HandleShowResult;
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("video not loaded");
        }
    }

    public static bool IsVideoAdLoaded()
    {
        Debug.Log(Advertisement.isInitialized + "&&" + Advertisement.IsReady("rewardedVideo"));
        return (Advertisement.isInitialized && Advertisement.IsReady("rewardedVideo"));
    }

    /// <summary>
    /// Only ShowResult.Finished pays out through callBackReward. Skipped and Failed results are
    /// only logged.
    /// </summary>
    void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");
            callBackReward();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");
        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");
        }
    }
}
