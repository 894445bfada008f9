// Stand-in for Prime31's Windows Store plugin: how a purchase request ended.
namespace Prime31.MetroStore
{
    public enum ProductPurchaseStatus
    {
        Succeeded,
        NotPurchased
    }
}
