using System.Collections.Generic;

namespace Slots.GameFlow
{
    /// <summary>
    /// The scenes of the game and the lobbies, games and minigames in their order.
    /// </summary>
    public class GameFlow
    {
        private readonly List<Scene> scenes;

        public GameFlow(List<Scene> scenes, List<Lobby> lobbies, List<Game> games, List<Minigame> minigames)
        {
            this.scenes = scenes;
            Lobbies = lobbies;
            Games = games;
            Minigames = minigames;
        }

        public List<Game> Games { get; private set; }

        public List<Lobby> Lobbies { get; private set; }

        public List<Minigame> Minigames { get; private set; }

        /// <summary>
        /// Returns null when no scene has that name.
        /// </summary>
        public Scene GetScene(string name)
        {
            return scenes.Find(scene => scene.Name == name);
        }
    }
}
