/*
 * Keeps one interstitial ad loaded for the scene: Awake loads the first one, and each close
 * destroys that ad and loads a replacement. A show request displays the ad at once if it is
 * loaded, and otherwise waits for its load event.
 */
using GoogleMobileAds.Api;
using UnityEngine;
public class ADSetter : MonoBehaviour
{
    private BannerView bannerView;
    private InterstitialAd interstitial;

    void Awake()
    {

        
        CreateAndLoadInterstitial();
    
    }
    public void CreateAndLoadInterstitial()
    {
        // Android and every platform other than iOS use the same ad unit string. Only the iPhone
        // player gets its own.
        if (Application.platform == RuntimePlatform.Android)
        {
            interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            interstitial = new InterstitialAd("YOUR_IOS_INTERSTITIAL_AD_UNIT_ID");
        }
        else
        {
            interstitial = new InterstitialAd("YOUR_INTERSTITIAL_AD_UNIT_ID");
        }

        // The handler reads the field rather than a local, so it destroys the ad that was just
        // closed. The recursive call then replaces the field with a newly loading ad.
        interstitial.AdClosed += (a, b) =>
        {
            interstitial.Destroy();
            CreateAndLoadInterstitial();
        };

        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }

    public void showInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            // Not loaded yet, so showing is deferred until the load finishes; a call while
            // loading keeps the one handler.
            interstitial.AdLoaded -= showLoaded;
            interstitial.AdLoaded += showLoaded;
        }
    }

    private void showLoaded(object sender, System.EventArgs args)
    {
        interstitial.Show();
    }
}
