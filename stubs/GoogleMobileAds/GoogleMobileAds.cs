// Stand-in for Google's mobile ads: an interstitial that loads on the next frame and, when shown,
// prints that it is shown and is closed at once by the player. No ad server is reached.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class BannerView { }

    public class InterstitialAd
    {
        bool loaded;
        public event EventHandler<EventArgs> AdLoaded;
        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            Engine.NextFrame(() =>
            {
                loaded = true;
                if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Engine.Print("ad shown");
            if (AdClosed != null) AdClosed(this, EventArgs.Empty);
        }

        public void Destroy() { loaded = false; }
    }
}
