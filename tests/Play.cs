using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests do as the player does: start the game as the host starts it, click, load a game.
/// </summary>
internal static class Play
{
    public static void Start(RuntimePlatform platform = RuntimePlatform.MetroPlayerX86)
    {
        Scenes.Start(platform);
        Engine.Run(0.5f);
    }

    public static void Click(string name)
    {
        var target = GameObject.Find(name);
        Assert.True(target != null, "no active object named " + name);
        Engine.Click(target);
    }

    public static void LoadGame(int number)
    {
        ScenesManager.Instance.LoadGame(GameContext.GameFlow.Games[number - 1]);
        Engine.Run(3f);
        Assert.Equal("Game" + number, Application.loadedLevelName);
    }
}
