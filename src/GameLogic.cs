using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's state: level, bet, coins and minigame mode. Coins live here rather than in a
/// scene, so the balance survives scene loads.
/// </summary>
public class GameLogic
{
    public enum GameClassBonus
    {
        cbCoins,
        cbBigBetlevel,
        cbExp
    }

    /// <summary>
    /// One level-up bonus; lastValue is the value before it, shown beside it for diamonds.
    /// </summary>
    public class GameBonusRecord
    {
        public GameClassBonus type;
        public long value;
        public long lastValue;
    }

    /// <summary>
    /// Counts this launch: Turn is the saved launch number plus one, saved again at once.
    /// </summary>
    public GameLogic()
    {
        Turn = PlayerPrefs.GetInt("Turn", 0) + 1;
        PlayerPrefs.SetInt("Turn", Turn);
        PlayerPrefs.Save();
        Diamonds = new Diamonds(1, 1, false, new List<GameBonusRecord>());
        Bet = new Bet { MaxBet = 100 };
        MinigamesMode = MinigamesMode.NoMinigames;
        WheelOfFortune = new[] { 50, 30 };
    }

    public Bet Bet { get; private set; }

    public long Coins { get; set; }

    public Diamonds Diamonds { get; set; }

    public int FreeSpinsCount { get; set; }

    public MinigamesMode MinigamesMode { get; set; }

    public int Turn { get; private set; }

    /// <summary>
    /// Percent chances of the wheel stopping on circle 2 and on circle 1; the rest is the mega
    /// bonus.
    /// </summary>
    public int[] WheelOfFortune { get; private set; }
}
