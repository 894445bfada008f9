/// <summary>
/// GameLogic holds this mode, and its constructor sets NoMinigames.
/// </summary>
public enum MinigamesMode
{
    Coins,
    Ad,
    NoMinigames
}
