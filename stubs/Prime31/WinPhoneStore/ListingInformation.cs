// Stand-in for Prime31's Windows Phone store plugin: the store listing of the app's products.
using System.Collections.Generic;

namespace Prime31.WinPhoneStore
{
    public class ListingInformation
    {
        public Dictionary<string, ProductListing> productListings = new Dictionary<string, ProductListing>();
    }
}
