// Stand-in for Prime31's Windows Phone store plugin: one product of the store listing.
namespace Prime31.WinPhoneStore
{
    public class ProductListing
    {
        public string formattedPrice;
    }
}
