using System;

public class PurchasedProductEventArgs : EventArgs
{
    public PurchasedProductEventArgs(string id)
    {
        Id = id;
    }

    /// <summary>
    /// The product id, for example "coins_1".
    /// </summary>
    public string Id { get; private set; }
}
