/*
 * Declares contracts for checking a product id, handling a finished purchase, and completing it.
 */
namespace GoogleMobileAds.Api
{
    public interface IInAppPurchaseHandler 
    {
        void OnInAppPurchaseFinished(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        string AndroidPublicKey { get ; }
    }
    
    public interface IInAppPurchaseResult 
    {
        void FinishPurchase();
        string ProductId { get; }
    }
}
