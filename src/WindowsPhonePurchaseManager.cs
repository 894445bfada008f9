/*
 * Handles purchases through the Prime31.WinPhoneStore Store API. Init can first load a built test
 * license listing, then requests license and listing information. SetListing stores the listing
 * and marks the manager initialized. A purchase that returns no error is reported as fulfilled and
 * then raises PurchasedProduct; a failure is reported through SlibBridge.SendEvent.
 */
using System;
using Prime31.WinPhoneStore;

public class WindowsPhonePurchaseManager : PurchaseManager
{
    private ListingInformation listingInformation;

    public WindowsPhonePurchaseManager(bool test)
    {
        Test = test;
    }

    public bool Test { get; set; }

    public override string GetProductPriceById(string sku)
    {
        try
        {
            ProductListing product;
            // An unknown sku, a listing not yet loaded or any exception all give an empty string,
            // so prices stay empty until SetListing stores a listing.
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
        // purchaseResults is ignored; only whether error is null decides success.
        Store.requestProductPurchase(sku, (purchaseResults, error) => RequestProductPurchaseFinish(sku, error));
    }

    protected override void Init()
    {
        if (Test)
        {
            // Only the coins and dozer_coins ids get test listings, each one consumable and not
            // yet purchased.
            var xml = "<?xml version=\"1.0\"?><ProductListings>" +
                      GetTestProduct("coins_1", "1.99") +
                      GetTestProduct("coins_2", "2.99") +
                      GetTestProduct("coins_3", "3.99") +
                      GetTestProduct("coins_4", "4.99") +
                      GetTestProduct("coins_5", "5.99") +
                      GetTestProduct("coins_6", "6.99") +
                      GetTestProduct("dozer_coins_1", "0.99") +
                      GetTestProduct("dozer_coins_2", "1.99") +
                      GetTestProduct("dozer_coins_3", "2.99") +
                      GetTestProduct("dozer_coins_4", "3.99") +
                      "</ProductListings>";
            Store.loadTestingLicenseXml(xml);
        }
        Store.getLicenseInformation();
        Store.loadListingInformation(SetListing);
    }

    private string GetTestProduct(string name, string price)
    {
        // For ("coins_1", "1.99") the formatted price becomes $1.99, which GetProductPriceById
        // then returns.
        return
            string.Format("<ProductListing Key=\"{0}\" Purchased=\"false\" Fulfilled=\"false\">", name) +
            "<Name>Test Consumable Product</Name><Description>A sample product listing</Description>" +
            string.Format("<ProductId>{0}</ProductId>", name) +
            "<ProductType>Consumable</ProductType>" +
            string.Format("<FormattedPrice>${0}</FormattedPrice>", price) +
            "<ImageUri></ImageUri><Keywords>test;product</Keywords><Tag>Additional text</Tag></ProductListing>";
    }

    private void AfterProductFulfillment(string sku)
    {
        OnPurchasedProduct(sku);
    }

    private void RequestProductPurchaseFinish(string sku, Exception error)
    {
        if (error == null)
        {
            // Fulfillment is reported before PurchasedProduct is raised, and its outcome is not
            // checked here.
            Store.reportProductFulfillment(sku);
            AfterProductFulfillment(sku);
        }
        else
        {
            SlibBridge.SendEvent("Failed to purchase product", 107);
        }
    }

    private void SetListing(ListingInformation info)
    {
        listingInformation = info;
        // IsInited stays unchanged when the listing or its product table is null.
        if (info != null && info.productListings != null)
        {
            IsInited = true;
        }
    }
}
