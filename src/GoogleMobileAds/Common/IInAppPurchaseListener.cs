/*
 * Internal callbacks that pass on purchase results and sku validity checks.
 */
namespace GoogleMobileAds.Common 
{
    using GoogleMobileAds.Api;
    
    internal interface IInAppPurchaseListener
    {
        void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

        bool FireIsValidPurchase(string sku);
    }
}
