using System;

public class MiniGameFinishEventArgs : EventArgs
{
    public MiniGameFinishEventArgs(long coins)
    {
        Coins = coins;
    }

    /// <summary>
    /// What the player ends the minigame with.
    /// </summary>
    public long Coins { get; private set; }
}
