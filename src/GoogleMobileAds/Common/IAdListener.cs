namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Events forwarded from the native ad layer to the Unity side, each raised at one stage of an
    /// ad's lifecycle.
    /// </summary>
    internal interface IAdListener
    {
        // Called when an Ad is loaded.
        void FireAdLoaded();

        // Called when an Ad is failed to load.
        void FireAdFailedToLoad(string message);

        // Called when an Ad is currently presenting an Activity overlay.
        void FireAdOpened();

        // Called when an Ad was closed and control is about to be returned to your Activity.
        void FireAdClosing();

        // Called when an Ad was closed and control has returned to your Activity.
        void FireAdClosed();

        // Called when an Ad will momentarily put your app in the background, for example, to open a
        // browser activity.
        void FireAdLeftApplication();
    }
}
