// Stand-in for Prime31's Windows Store plugin: the answer to a purchase request.
using System;

namespace Prime31.MetroStore
{
    public class PurchaseResults
    {
        public ProductPurchaseStatus status;

        public Guid transactionId;
    }
}
