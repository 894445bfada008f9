// Stand-in for Prime31's Windows Phone store plugin (no live store here): the listing comes only from
// testing ProductListings XML, the licence check refuses, and purchases fail unless a test calls
// setPurchasesPaid(true) and the product is listed.
using System;
using System.Xml.Linq;
using UnityEngine;

namespace Prime31.WinPhoneStore
{
    public static class Store
    {
        private static ListingInformation listing;

        private static bool purchasesPaid;

        /// <summary>
        /// Test hook, not part of the store: makes the following purchases paid or unpaid.
        /// </summary>
        public static void setPurchasesPaid(bool paid)
        {
            purchasesPaid = paid;
        }

        /// <summary>
        /// Each ProductListing element becomes a listing under its Key, priced by its FormattedPrice.
        /// </summary>
        public static void loadTestingLicenseXml(string xml)
        {
            var info = new ListingInformation();
            foreach (var product in XDocument.Parse(xml).Root.Elements("ProductListing"))
            {
                info.productListings[(string)product.Attribute("Key")] = new ProductListing
                {
                    formattedPrice = (string)product.Element("FormattedPrice")
                };
            }
            listing = info;
        }

        public static bool getLicenseInformation()
        {
            return false;
        }

        public static void loadListingInformation(Action<ListingInformation> completionHandler)
        {
            completionHandler(listing);
        }

        /// <summary>
        /// A paid purchase of a listed product answers with a receipt (here only the product id), any
        /// other with an exception.
        /// </summary>
        public static void requestProductPurchase(string productId, Action<string, Exception> completionHandler)
        {
            var paid = purchasesPaid && listing != null && listing.productListings.ContainsKey(productId);
            Debug.Log("WinPhoneStore.requestProductPurchase: " + productId + ", " + (paid ? "paid" : "not paid"));
            if (paid)
            {
                completionHandler(productId, null);
            }
            else
            {
                completionHandler(null, new Exception("The purchase of " + productId + " was not paid."));
            }
        }

        public static void reportProductFulfillment(string productId)
        {
            Debug.Log("WinPhoneStore.reportProductFulfillment: " + productId);
        }
    }
}
