using UnityEngine;

/// <summary>
/// Hands the game scene's controllers to popups that outlive the scene; Instance is null outside a
/// game scene.
/// </summary>
public class UIBridge : MonoBehaviour
{
    public CoinsController coinsController;

    public BetController betController;

    public static UIBridge Instance { get; private set; }

    protected void Awake()
    {
        Instance = this;
    }
}
