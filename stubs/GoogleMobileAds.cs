// Stand-in for the ad SDK: an ad loads only while the network is reachable, a show prints it and
// uses it up, and a rewarded video watched in full reports its reward.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        bool loaded;
        public bool IsLoaded() => loaded;
        public void LoadAd() => loaded = Application.internetReachability != NetworkReachability.NotReachable;

        public virtual void Show()
        {
            if (!loaded) return;
            loaded = false;
            Engine.Say(GetType().Name + " shown");
        }
    }

    public class RewardBasedVideoAd : InterstitialAd
    {
        public event EventHandler OnAdRewarded;

        public override void Show()
        {
            if (!IsLoaded()) return;
            base.Show();
            OnAdRewarded?.Invoke(this, EventArgs.Empty);
        }
    }
}
