// Stand-in for Prime31's Windows Store plugin: the answer to reporting a consumable fulfilled.
namespace Prime31.MetroStore
{
    public enum FulfillmentResult
    {
        Succeeded,
        NothingToFulfill
    }
}
