/*
 * Base for store-specific purchase handling. It holds the product id strings and leaves price
 * lookup and purchasing to subclasses. PurchasedProduct is raised through OnPurchasedProduct once
 * a subclass confirms a purchase. Start runs the subclass's Init and reports any exception from it
 * rather than letting it propagate.
 */
using System;
using UnityEngine;

public abstract class PurchaseManager : IPurchaseManager
{
    public event EventHandler<PurchasedProductEventArgs> PurchasedProduct;

    public string Coins_1 { get; protected set; }

    public string Coins_2 { get; protected set; }

    public string Coins_3 { get; protected set; }

    public string Coins_4 { get; protected set; }

    public string Coins_5 { get; protected set; }

    public string Coins_6 { get; protected set; }

    public string DozerCoins1 { get; protected set; }

    public string DozerCoins2 { get; protected set; }

    public string DozerCoins3 { get; protected set; }

    public string DozerCoins4 { get; protected set; }

    public string FruitTime1 { get; protected set; }

    public string FruitTime2 { get; protected set; }

    public string FruitTime3 { get; protected set; }

    public bool IsInited { get; protected set; }

    public abstract string GetProductPriceById(string sku);

    public abstract void Purchase(string sku);

    /// <summary>
    /// Init is called here rather than from the constructor, so values set in a subclass
    /// constructor, such as a test flag, are already in place when Init runs.
    /// </summary>
    public virtual void Start()
    {
        try
        {
            Init();
        }
        catch
        {
            SlibBridge.SendEvent("Error during payment manager initialization", 104);
        }
    }

    protected abstract void Init();

    protected void OnPurchasedProduct(string id)
    {
        var handler = PurchasedProduct;
        if (handler != null)
        {
            handler(this, new PurchasedProductEventArgs(id));
        }
    }

    protected PurchaseManager()
    {
        // In the editor, IsInited is true before Init runs or any listing arrives.
        if (Application.isEditor)
        {
            IsInited = true;
        }
        Coins_1 = "coins_1";
        Coins_2 = "coins_2";
        Coins_3 = "coins_3";
        Coins_4 = "coins_4";
        Coins_5 = "coins_5";
        Coins_6 = "coins_6";
        DozerCoins1 = "dozer_coins_1";
        DozerCoins2 = "dozer_coins_2";
        DozerCoins3 = "dozer_coins_3";
        DozerCoins4 = "dozer_coins_4";
        FruitTime1 = "fruit_time_1";
        FruitTime2 = "fruit_time_2";
        FruitTime3 = "fruit_time_3";
    }
}
