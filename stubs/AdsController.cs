// Stand-in for the ad service, not the service itself: no interstitial shows, and a rewarded ad is
// never ready unless a test's own call sets rewardedAdReady.
using System;
using UnityEngine;

public class AdsController : MonoBehaviour
{
    public static AdsController Instance;

    public bool rewardedAdReady;

    void Awake()
    {
        Instance = this;
    }

    public void ShowInterstitial(int placement) { }

    public bool IsRewardedAdReady()
    {
        return rewardedAdReady;
    }

    /// <summary>Gives the reward only when an ad was ready, which uses it up.</summary>
    public void ShowRewardedAd(Action reward)
    {
        if (rewardedAdReady)
        {
            rewardedAdReady = false;
            reward();
        }
    }
}
