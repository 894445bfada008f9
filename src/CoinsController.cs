using UnityEngine;

/// <summary>
/// The game scene's coins; the balance is kept in GameLogic so it survives scene loads.
/// </summary>
public class CoinsController : MonoBehaviour
{
    public void AddCoins(long coins)
    {
        GameContext.GameLogic.Coins += coins;
    }

    /// <summary>
    /// Adds what the doubler ended with, zero after a loss.
    /// </summary>
    public void FinishDoubler(long coins)
    {
        AddCoins(coins);
    }
}
