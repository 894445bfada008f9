/*
 * Handles purchases through the Prime31.MetroStore Store API. In test mode the listing comes from
 * license.xml; otherwise it comes from the live license and listing calls. PurchasedProduct is
 * raised only after both the purchase status and the consumable fulfillment report success, and a
 * failure at either stage sends a distinct SlibBridge event.
 */
using System;
using Prime31.MetroStore;

public class WindowsStorePurchaseManager : PurchaseManager
{
    private ListingInformation listingInformation;

    public WindowsStorePurchaseManager(bool test)
    {
        Test = test;
    }

    public bool Test { get; set; }

    /// <summary>
    /// As in the phone variant, this returns an empty string until a listing holds the sku.
    /// </summary>
    public override string GetProductPriceById(string sku)
    {
        try
        {
            ProductListing product;
            if (listingInformation != null && listingInformation.productListings != null && listingInformation.productListings.TryGetValue(sku, out product))
            {
                return product.formattedPrice;
            }
        }
        catch
        {
            // ignored
        }
        return string.Empty;
    }

    public override void Purchase(string sku)
    {
        Store.requestProductPurchase(sku, (purchaseResults, error) => RequestProductPurchaseFinish(sku, purchaseResults, error));
    }

    protected override void Init()
    {
        if (Test)
        {
            Store.loadTestingLicenseXmlFile("license.xml", SetListing);
        }
        else
        {
            Store.getLicenseInformation();
            Store.loadListingInformation(SetListing);
        }
    }

    private void AfterProductFulfillment(string sku, FulfillmentResult result, Exception exception)
    {
        // Shared by new purchases and by consumables found unfulfilled at startup.
        if (exception == null && result == FulfillmentResult.Succeeded)
        {
            OnPurchasedProduct(sku);
        }
        else
        {
            SlibBridge.SendEvent("Failed to consume product", 106);
        }
    }

    private void RequestProductPurchaseFinish(string sku, PurchaseResults purchaseResults, Exception error)
    {
        // Success needs no error and a Succeeded status; the transaction id is then used to report
        // fulfillment.
        if (error == null && purchaseResults.status == ProductPurchaseStatus.Succeeded)
        {
            Store.reportConsumableFulfillment(sku, purchaseResults.transactionId, (result, exception) => AfterProductFulfillment(sku, result, exception));
        }
        else
        {
            SlibBridge.SendEvent("Failed to purchase product", 107);
        }
    }

    private void SetListing(ListingInformation info)
    {
        listingInformation = info;
        if (info != null && info.productListings != null)
        {
            IsInited = true;
            // Once a listing arrives, products left unfulfilled are reported, and each one whose
            // fulfillment succeeds raises PurchasedProduct; an error from this lookup is ignored.
            Store.loadUnfulfilledConsumables((product, exception) =>
            {
                if (exception == null)
                {
                    Store.reportConsumableFulfillment(product.productId, product.transactionId, (result, error) => AfterProductFulfillment(product.productId, result, error));
                }
            });
        }
    }
}
