using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts the platform's purchase manager and passes calls to it; a fulfilled purchase gives the
/// pack's coins and shows the purchase confirmation.
/// </summary>
public class PaymentManager : BaseGenericManager<PaymentManager>
{
    private static readonly Dictionary<string, long> PackCoins = new Dictionary<string, long>
    {
        { "coins_1", 25000 },
        { "coins_2", 40000 },
        { "coins_3", 60000 },
        { "coins_4", 85000 },
        { "coins_5", 115000 },
        { "coins_6", 150000 }
    };

    private IPurchaseManager purchaseManager;

    public string Coins_1
    {
        get { return purchaseManager.Coins_1; }
    }

    public string Coins_2
    {
        get { return purchaseManager.Coins_2; }
    }

    public string Coins_3
    {
        get { return purchaseManager.Coins_3; }
    }

    public string Coins_4
    {
        get { return purchaseManager.Coins_4; }
    }

    public string Coins_5
    {
        get { return purchaseManager.Coins_5; }
    }

    public string Coins_6
    {
        get { return purchaseManager.Coins_6; }
    }

    public bool IsInited
    {
        get { return purchaseManager.IsInited; }
    }

    public string GetProductPriceById(string sku)
    {
        return purchaseManager.GetProductPriceById(sku);
    }

    public void Purchase(string sku, PurchaseSource source)
    {
        Logger.LogFormat("Purchase {0} from {1}", "PAYMENT", sku, source);
        purchaseManager.Purchase(sku);
    }

    /// <summary>
    /// Development builds use the store's testing listing instead of the live one.
    /// </summary>
    protected void Awake()
    {
        if (Application.platform == RuntimePlatform.WP8Player)
        {
            purchaseManager = new WindowsPhonePurchaseManager(Debug.isDebugBuild);
        }
        else
        {
            purchaseManager = new WindowsStorePurchaseManager(Debug.isDebugBuild);
        }
        purchaseManager.PurchasedProduct += PurchaseManager_PurchasedProduct;
        purchaseManager.Start();
    }

    /// <summary>
    /// Outside a game scene there is no coins controller, so the coins go to the balance
    /// directly. Products that are not coin packs give nothing.
    /// </summary>
    private void PurchaseManager_PurchasedProduct(object sender, PurchasedProductEventArgs e)
    {
        long coins;
        if (!PackCoins.TryGetValue(e.Id, out coins))
        {
            return;
        }
        var bridge = UIBridge.Instance;
        if (bridge != null && bridge.coinsController != null)
        {
            bridge.coinsController.AddCoins(coins);
        }
        else
        {
            GameContext.GameLogic.Coins += coins;
        }
        PopupsManager.Instance.purchaseConfirmationPopup.Show(coins);
    }
}
