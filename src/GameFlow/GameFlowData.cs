using System.Collections.Generic;

namespace Slots.GameFlow
{
    /// <summary>
    /// The game flow XML as read by XmlSerializer; lobbies, games and minigames refer to scenes by
    /// name.
    /// </summary>
    public class GameFlowData
    {
        public List<Scene> Scenes { get; set; }

        public List<Lobby> Lobbies { get; set; }

        public List<Game> Games { get; set; }

        public List<Minigame> Minigames { get; set; }

        /// <summary>
        /// A scene name missing from Scenes leaves that entry's Scene null.
        /// </summary>
        public GameFlow ToGlobalGameFlow()
        {
            var flow = new GameFlow(Scenes, Lobbies, Games, Minigames);
            foreach (var lobby in Lobbies)
            {
                lobby.Scene = flow.GetScene(lobby.SceneName);
            }
            foreach (var game in Games)
            {
                game.Scene = flow.GetScene(game.SceneName);
            }
            foreach (var minigame in Minigames)
            {
                minigame.Scene = flow.GetScene(minigame.SceneName);
            }
            return flow;
        }
    }
}
