using Slots.GameFlow;

/// <summary>
/// State shared by the whole game: the program creates GameLogic before the first scene, and
/// ResourcesManager sets GameFlow in its Awake.
/// </summary>
public static class GameContext
{
    public static GameFlow GameFlow { get; set; }

    public static GameLogic GameLogic { get; set; }
}
