// Stand-in for the part of the ads plugin's API that the first commit lacks, with only the members that
// src/ calls. Each ad gets its client from GoogleMobileAdsClientFactory and forwards every call to it.
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize("SmartBanner");
        readonly string name;

        AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }

    /// <summary>The listener that an ad hands to its client: prints one line for each event.</summary>
    public abstract class AdEvents : IAdListener
    {
        void IAdListener.FireAdLoaded() => Print("loaded");
        void IAdListener.FireAdFailedToLoad(string message) => Print("failed to load: " + message);
        void IAdListener.FireAdOpened() => Print("opened");
        void IAdListener.FireAdClosing() => Print("closing");
        void IAdListener.FireAdClosed() => Print("closed");
        void IAdListener.FireAdLeftApplication() => Print("left the application");

        void Print(string adEvent) => Console.WriteLine(GetType().Name + ": ad " + adEvent);
    }

    public class BannerView : AdEvents
    {
        readonly IGoogleMobileAdsBannerClient client;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsBannerClient(this);
            client.CreateBannerView(adUnitId, adSize, position);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);

        public void Show() => client.ShowBannerView();

        public void Destroy() => client.DestroyBannerView();
    }

    public class InterstitialAd : AdEvents
    {
        readonly IGoogleMobileAdsInterstitialClient client;

        public InterstitialAd(string adUnitId)
        {
            client = GoogleMobileAdsClientFactory.GetGoogleMobileAdsInterstitialClient(this);
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);

        public bool IsLoaded() => client.IsLoaded();

        public void Show() => client.ShowInterstitial();

        public void Destroy() => client.DestroyInterstitial();
    }
}
