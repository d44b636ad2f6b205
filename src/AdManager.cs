using UnityEngine;
using GoogleMobileAds.Api;      // นำเข้าได้จาก Assets/GoogleMobileAds/Api ->

public class AdManager : MonoBehaviour
{
    string adUnitBanner = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX"; // ใส่รหัสโฆษณา

    // Use this for initialization
    void Start()
    {
        RequestBanner();
    }
    /// <summary>
    /// Runs once from Start, so one banner is requested per instance of this object.
    /// </summary>
    private void RequestBanner()
    {
        // SmartBanner sizes the ad to the screen width; it is anchored bottom-left.
        BannerView bannerView = new BannerView(adUnitBanner, AdSize.SmartBanner, AdPosition.BottomLeft); // ตำแหน่งของแบนเนอร์

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();
    }
}
