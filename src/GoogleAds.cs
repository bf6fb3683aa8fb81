/*
 * Creates one banner, one interstitial and the shared rewarded-video instance in Awake, loads all
 * three, and reloads each one after a failed load or a close. A show request that finds its ad not
 * yet loaded retries every two seconds through Invoke by method name. After maxCount misses it
 * gives up and calls the registered closed callback, so the caller continues either way. Callers
 * must register their CallBack delegates first, because every handler invokes them without a null
 * check.
 */
using GameSystem.Language;
using GoogleMobileAds.Api;
using System;
using UnityEngine;
using waqashaxhmi.AndroidNativePlugin;

public class GoogleAds : MonoBehaviour 
{
    private const string BannerAdsCodeForAndroid = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    private const string InterAdsCodeForAndroid = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    private const string RewardAdsCodeForAndroid = "YOUR_ANDROID_REWARDED_AD_UNIT_ID";
    private const string BannerAdsCodeForiOS = "YOUR_IOS_BANNER_AD_UNIT_ID";
    private const string InterAdsCodeForiOS = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
    private const string RewardAdsCodeForiOS = "YOUR_IOS_REWARDED_AD_UNIT_ID";
    private const byte maxCount = 3;

    private const string AdFailedXmlParentKey = "System";
    private const string AdFailedXmlKey = "AdFailed";

    /// <summary>
    /// One request object is reused for every load.
    /// </summary>
    private readonly AdRequest request = new AdRequest.Builder().Build();

    private BannerView bannerView;

    private InterstitialAd interstitial;
    private RewardBasedVideoAd reward;

    private CallBack intersititialAdOnClosed;
    private CallBack rewardOnRewarded;
    private CallBack rewardOnClosed;

    private bool intersititialReady;
    private bool rewardReady;

    private byte isCount;
    private byte rewardCount;

    private void Awake()
    {
        //BannerView
        bannerView = new BannerView(BannerAdsCodeForAndroid, AdSize.MediumRectangle, AdPosition.Center);
        bannerView.OnAdFailedToLoad += BannerViewAdsOnFailed;
        bannerView.LoadAd(request);
        // Loaded hidden; ShowBannerViewAds toggles it later.
        bannerView.Hide();

        //IntersititialAd
        interstitial = new InterstitialAd(InterAdsCodeForAndroid);
        interstitial.OnAdLoaded += IntersititialAdOnLoaded;
        interstitial.OnAdClosed += IntersititialAdOnClosed;
        interstitial.OnAdFailedToLoad += IntersititialAdOnFailed;
        interstitial.LoadAd(request);

        //RewardAd
        reward = RewardBasedVideoAd.Instance;
        reward.OnAdLoaded += RewardOnLoaded;
        reward.OnAdRewarded += RewardOnRewarded;
        reward.OnAdClosed += RewardOnClosed;
        reward.OnAdFailedToLoad += RewardOnFailed;
        reward.LoadAd(request, RewardAdsCodeForAndroid); 
    }

    internal void ShowBannerViewAds(bool enable)
    {
        if (enable)
            bannerView.Show();
        else
            bannerView.Hide();
    }

    internal void ShowIntersititialAds()
    {
        // With maxCount 3, the first and second misses schedule a retry two seconds later. The
        // third cancels that retry and reports closed, so the caller waits about four seconds at
        // most.
        if (!intersititialReady)
        {
            isCount++;
            // Invoke resolves the method by name, so renaming ShowIntersititialAds breaks the
            // retry.
            Invoke("ShowIntersititialAds", 2f);
            if (isCount == maxCount)
            {
                // Only this retry is cancelled; a pending reward retry goes on.
                CancelInvoke("ShowIntersititialAds");
                isCount = 0;
                intersititialAdOnClosed.Invoke();
            }
        }
        else
        {
            // A success resets the miss count, so the next show starts a fresh series of retries.
            isCount = 0;
            interstitial.Show();
        }
    }

    internal void ShowrewardAds()
    {
        if (!rewardReady)
        {
            rewardCount++;
            if (rewardCount == maxCount)
            {
                CancelInvoke("ShowrewardAds");
                // Unlike the interstitial path, giving up on a reward also shows a localized toast
                // read from the System/AdFailed XML entry.
                AndroidNativePluginLibrary.Instance.ShowToast(Xml.GetXmlString(AdFailedXmlParentKey, AdFailedXmlKey), 0);
                rewardCount = 0;
                rewardOnClosed.Invoke();
            }
            else
            {
                Invoke("ShowrewardAds", 2f);
            }
        }
        else
        {
            rewardCount = 0;
            reward.Show();
        }
    }

    internal void RegisterIntersititialAdsOnClosed(CallBack onClosed)
    {
        this.intersititialAdOnClosed = onClosed;
    }

    internal void RegisterRewardAdsOnRewarded(CallBack onRewarded)
    {
        rewardOnRewarded = onRewarded;
    }

    internal void RegisterRewardAdsOnClosed(CallBack onClosed)
    {
        this.rewardOnClosed = onClosed;
    }

    public delegate void CallBack();

    private void BannerViewAdsOnFailed(object sender, EventArgs args)
    {
        bannerView.LoadAd(request);
    }

    #region IntersititialAd
    private void IntersititialAdOnLoaded(object sender, EventArgs args)
    {
        intersititialReady = true;
    }

    private void IntersititialAdOnClosed(object sender, EventArgs args)
    {
        // The callback runs before the reload so the caller resumes as soon as the ad closes.
        // Ready is cleared so the next show waits for the fresh load.
        intersititialAdOnClosed.Invoke();
        intersititialReady = false;
        interstitial.LoadAd(request);
    }

    private void IntersititialAdOnFailed(object sender, EventArgs args)
    {
        intersititialReady = false;
        // A failed load triggers another load right away.
        interstitial.LoadAd(request);
    }
    #endregion

    #region RewardAd

    private void RewardOnLoaded(object sender, EventArgs args)
    {
        rewardReady = true;
    }

    private void RewardOnRewarded(object sender, EventArgs args)
    {
        Debug.Log("Rewareded?");
        rewardOnRewarded.Invoke();
    }

    private void RewardOnClosed(object sender, EventArgs args)
    {
        // Each close reports to rewardOnClosed, whether or not RewardOnRewarded fired first.
        rewardOnClosed.Invoke();
        rewardReady = false;
        reward.LoadAd(request, RewardAdsCodeForAndroid);
    }

    private void RewardOnFailed(object sender, EventArgs args)
    {
        rewardReady = false;
        reward.LoadAd(request, RewardAdsCodeForAndroid);
    }
    #endregion


}
