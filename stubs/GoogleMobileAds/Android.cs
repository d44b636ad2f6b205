// Stand-in for the device's ad SDK behind the Android clients that GoogleMobileAdsClientFactory names:
// it never reaches an ad network. Loading marks the ad loaded; showing prints what would be on screen, and
// destroying says that the ad is gone.
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Android
{
    internal abstract class AndroidAdClient
    {
        readonly IAdListener listener;
        protected string adUnitId;
        protected bool loaded;

        protected AndroidAdClient(IAdListener listener)
        {
            this.listener = listener;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
            listener.FireAdLoaded();
        }

        protected void Destroy(string what)
        {
            loaded = false;
            Print(what + " destroyed");
        }

        protected void Print(string what) => Console.WriteLine("ad " + adUnitId + ": " + what);
    }

    internal class AndroidBannerClient : AndroidAdClient, IGoogleMobileAdsBannerClient
    {
        AdSize size;
        AdPosition position;

        public AndroidBannerClient(IAdListener listener) : base(listener) { }

        public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void ShowBannerView()
        {
            if (loaded)
                Print("banner " + size + " shown at " + position);
        }

        public void HideBannerView() => Print("banner hidden");

        public void DestroyBannerView() => Destroy("banner");
    }

    internal class AndroidInterstitialClient : AndroidAdClient, IGoogleMobileAdsInterstitialClient
    {
        public AndroidInterstitialClient(IAdListener listener) : base(listener) { }

        public void CreateInterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public bool IsLoaded() => loaded;

        /// <summary>An interstitial is used up once shown.</summary>
        public void ShowInterstitial()
        {
            if (!loaded)
                return;
            Print("interstitial shown");
            loaded = false;
        }

        public void DestroyInterstitial() => Destroy("interstitial");

        /// <summary>No purchase is ever offered from an ad here.</summary>
        public void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey) { }
    }
}
