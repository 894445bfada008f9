// Stand-in for Prime31's Windows Store plugin: one product of the store listing.
namespace Prime31.MetroStore
{
    public class ProductListing
    {
        public string formattedPrice;
    }
}
