// Stand-in for Prime31's Windows Store plugin: a paid consumable not yet reported fulfilled.
using System;

namespace Prime31.MetroStore
{
    public class UnfulfilledConsumable
    {
        public string productId;

        public Guid transactionId;
    }
}
