// Stand-in for Prime31's Windows Store plugin (no live store here): the listing comes only from a
// testing licence file in the CurrentAppSimulator format, the licence check refuses, and purchases
// are unpaid unless a test calls setPurchasesPaid(true) and the product is listed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace Prime31.MetroStore
{
    public static class Store
    {
        private static ListingInformation listing;

        private static bool purchasesPaid;

        private static readonly List<UnfulfilledConsumable> unfulfilled = new List<UnfulfilledConsumable>();

        /// <summary>
        /// Test hook, not part of the store: makes the following purchases paid or unpaid.
        /// </summary>
        public static void setPurchasesPaid(bool paid)
        {
            purchasesPaid = paid;
        }

        public static bool getLicenseInformation()
        {
            return false;
        }

        /// <summary>
        /// Reads the file from the program's output folder; each Product of its ListingInformation
        /// becomes a listing whose price is the currency symbol followed by the price.
        /// </summary>
        public static void loadTestingLicenseXmlFile(string fileName, Action<ListingInformation> completionHandler)
        {
            var document = XDocument.Load(Path.Combine(AppContext.BaseDirectory, fileName));
            var info = new ListingInformation();
            foreach (var product in document.Root.Element("ListingInformation").Elements("Product"))
            {
                var marketData = product.Element("MarketData");
                info.productListings[(string)product.Attribute("ProductId")] = new ProductListing
                {
                    formattedPrice = (string)marketData.Element("CurrencySymbol") + (string)marketData.Element("Price")
                };
            }
            listing = info;
            completionHandler(listing);
        }

        public static void loadListingInformation(Action<ListingInformation> completionHandler)
        {
            completionHandler(listing);
        }

        /// <summary>
        /// A paid purchase of a listed product gets a new transaction id and stays unfulfilled until
        /// reported.
        /// </summary>
        public static void requestProductPurchase(string productId, Action<PurchaseResults, Exception> completionHandler)
        {
            var results = new PurchaseResults { status = ProductPurchaseStatus.NotPurchased };
            if (purchasesPaid && listing != null && listing.productListings.ContainsKey(productId))
            {
                results.status = ProductPurchaseStatus.Succeeded;
                results.transactionId = Guid.NewGuid();
                unfulfilled.Add(new UnfulfilledConsumable { productId = productId, transactionId = results.transactionId });
            }
            Debug.Log("MetroStore.requestProductPurchase: " + productId + ", " + results.status);
            completionHandler(results, null);
        }

        public static void reportConsumableFulfillment(string productId, Guid transactionId, Action<FulfillmentResult, Exception> completionHandler)
        {
            var result = FulfillmentResult.NothingToFulfill;
            if (unfulfilled.RemoveAll(c => c.productId == productId && c.transactionId == transactionId) > 0)
            {
                result = FulfillmentResult.Succeeded;
            }
            completionHandler(result, null);
        }

        public static void loadUnfulfilledConsumables(Action<UnfulfilledConsumable, Exception> completionHandler)
        {
            foreach (var consumable in unfulfilled.ToList())
            {
                completionHandler(consumable, null);
            }
        }
    }
}
