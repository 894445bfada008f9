using System;

/// <summary>
/// A store's purchase manager as PaymentManager uses it.
/// </summary>
public interface IPurchaseManager
{
    event EventHandler<PurchasedProductEventArgs> PurchasedProduct;

    string Coins_1 { get; }

    string Coins_2 { get; }

    string Coins_3 { get; }

    string Coins_4 { get; }

    string Coins_5 { get; }

    string Coins_6 { get; }

    bool IsInited { get; }

    string GetProductPriceById(string sku);

    void Purchase(string sku);

    void Start();
}
