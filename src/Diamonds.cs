using System.Collections.Generic;

/// <summary>
/// The player's level and what reaching it brings: unlocked games and the bonuses for the next
/// level.
/// </summary>
public class Diamonds
{
    public Diamonds(int currentLevel, int unlockedGamesAmount, bool isUnlockNewGame, List<GameLogic.GameBonusRecord> nextLevelBonus)
    {
        CurrentLevel = currentLevel;
        UnlockedGamesAmount = unlockedGamesAmount;
        IsUnlockNewGame = isUnlockNewGame;
        NextLevelBonus = nextLevelBonus;
    }

    public int CurrentLevel { get; private set; }

    /// <summary>
    /// True when reaching this level unlocked the game at UnlockedGamesAmount.
    /// </summary>
    public bool IsUnlockNewGame { get; private set; }

    public List<GameLogic.GameBonusRecord> NextLevelBonus { get; private set; }

    /// <summary>
    /// Counts from one: the first game is always unlocked.
    /// </summary>
    public int UnlockedGamesAmount { get; private set; }

    /// <summary>
    /// Applies each bonus, then replaces the list with a new empty one, so a list taken before
    /// keeps its records.
    /// </summary>
    public void TakeBonus()
    {
        var logic = GameContext.GameLogic;
        foreach (var bonus in NextLevelBonus)
        {
            switch (bonus.type)
            {
                case GameLogic.GameClassBonus.cbCoins:
                    logic.Coins += bonus.value;
                    break;
                case GameLogic.GameClassBonus.cbBigBetlevel:
                    logic.Bet.MaxBet = bonus.value;
                    break;
            }
        }
        NextLevelBonus = new List<GameLogic.GameBonusRecord>();
    }
}
