using UnityEngine;
using GoogleMobileAds.Api;      // นำเข้าได้จาก Assets/GoogleMobileAds/Api ->

public class AdManager : MonoBehaviour
{
    string adUnitBanner = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX"; // ใส่รหัสโฆษณา
    // Outlives the scene, so that the banner of the last load can be destroyed.
    static BannerView bannerView;

    // Use this for initialization
    void Start()
    {
        RequestBanner();
    }
    /// <summary>
    /// Runs once from Start, so one banner is requested per instance of this object; the previous
    /// instance's banner is destroyed first.
    /// </summary>
    private void RequestBanner()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
        }
        // SmartBanner sizes the ad to the screen width; it is anchored bottom-left.
        bannerView = new BannerView(adUnitBanner, AdSize.SmartBanner, AdPosition.BottomLeft); // ตำแหน่งของแบนเนอร์

        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
        bannerView.Show();
    }
}
