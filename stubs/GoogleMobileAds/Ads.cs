// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no ad network is reached. A load
// answers on a later frame of the Unity stand-in; a shown ad writes a line and closes.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize MediumRectangle = new AdSize();
    }

    public enum AdPosition
    {
        Center
    }

    /// <summary>The stand-in's switch: while on, every load fails. Only the example or a test sets it.</summary>
    public static class AdNetwork
    {
        public static bool noFill;

        static AdNetwork()
        {
            Engine.Restart += () => noFill = false;
        }
    }

    public abstract class Ad
    {
        public event EventHandler OnAdLoaded;
        public event EventHandler OnAdFailedToLoad;
        public event EventHandler OnAdClosed;

        protected void Load()
        {
            Engine.Tick += Answer;
        }

        protected void Close()
        {
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        private void Answer()
        {
            Engine.Tick -= Answer;
            (AdNetwork.noFill ? OnAdFailedToLoad : OnAdLoaded)?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BannerView : Ad
    {
        /// <summary>
        /// The unit id, size and position are ignored here; in the SDK they pick the ad unit and
        /// place the banner.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request) { Load(); }
        public void Show() { Debug.Log("ad: banner shown"); }
        public void Hide() { Debug.Log("ad: banner hidden"); }
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) { Load(); }

        public void Show()
        {
            Debug.Log("ad: interstitial");
            Close();
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        private static RewardBasedVideoAd instance;

        public event EventHandler OnAdRewarded;

        public static RewardBasedVideoAd Instance
        {
            get { return instance ?? (instance = new RewardBasedVideoAd()); }
        }

        static RewardBasedVideoAd()
        {
            Engine.Restart += () => instance = null;
        }

        public void LoadAd(AdRequest request, string adUnitId) { Load(); }

        public void Show()
        {
            Debug.Log("ad: rewarded video");
            // Rewards at once with empty arguments; the SDK passes a Reward, and only once the
            // video has been watched.
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
            Close();
        }
    }
}
