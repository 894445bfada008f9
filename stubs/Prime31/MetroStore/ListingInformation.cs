// Stand-in for Prime31's Windows Store plugin: the store listing of the app's products.
using System.Collections.Generic;

namespace Prime31.MetroStore
{
    public class ListingInformation
    {
        public Dictionary<string, ProductListing> productListings = new Dictionary<string, ProductListing>();
    }
}
