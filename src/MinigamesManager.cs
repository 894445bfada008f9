/*
 * Starts bonus minigames and the doubler as chains of actions, where each action calls
 * InvokeNextActions only when its own work finishes, such as a scene load or a minigame closing.
 * Bonus games pick a scene from the configured minigames usable in the requested mode, avoiding
 * ones already played until all have been played. The prize chain returns to the game scene and
 * then adds the coins the minigame reported.
 */
using System;
using System.Collections.Generic;
using Slots.GameFlow;
using UnityEngine;
using System.Linq;

public class MinigamesManager : BaseGenericSingleton<MinigamesManager>
{
	#region Classes

	public class LoadScene : ExecutingAction
	{
		private readonly ScenesManager controller;
		private readonly string scene;

		public LoadScene()
		{
			controller = ScenesManager.Instance;
		}

		public LoadScene(string scene)
		{
			this.scene = scene;
			controller = ScenesManager.Instance;
		}

		#region ExecutingAction

		public override void Execute()
		{
			// Subscribes before starting the load so LevelLoaded cannot be missed; the handler
			// unsubscribes, so this action continues only once.
			controller.LevelLoaded += ScenesManager_LevelLoaded;
			
			// With no scene name (parameterless constructor), it returns to the current game scene
			// instead.
			if(string.IsNullOrEmpty(scene))
			{
				controller.LoadCurrentGameScene();
			}
			else
			{
				controller.LoadScene(scene);
			}
		}

		#endregion

		#region Handlers

		void ScenesManager_LevelLoaded()
		{
			controller.LevelLoaded -= ScenesManager_LevelLoaded;
			InvokeNextActions();
		}
		#endregion
	}

	private class ShowBonusGameAction : ExecutingAction
	{
		private readonly MinigamesMode currentMode;

		public ShowBonusGameAction(MinigamesMode mode)
		{
			currentMode = mode;
		}

		public long Coins { get; private set; }

		#region ExecutingAction

		public override void Execute()
		{
			MinigameController controller = MinigameController.Instance;
			// Hided carries the coins the minigame ended with; they are stored in Coins before the
			// next action runs, so a later action can read them.
			controller.Hided += MinigameController_Hided;

			switch (currentMode)
			{
			case MinigamesMode.Coins:
				controller.StartMiniGameWithoutAds();
				break;
			case MinigamesMode.Ad:
				controller.StartMiniGameWithAds();
				break;
			default:
				throw new ArgumentOutOfRangeException();
			}
		}

		#endregion

		#region Handlers

		private void MinigameController_Hided(long coinsValue)
		{
			this.Coins = coinsValue;
			InvokeNextActions();
		}
		#endregion
	}

	public class PlayDoubler : ExecutingAction
	{
		private readonly long startCoins;
		private long finishCoins;

		public PlayDoubler(long startCoins)
		{
			this.startCoins = startCoins;
		}

		#region ExecutingAction

		public override void Execute()
		{
			DoubleGame.DoubleGameController controller = null;

			// Takes the first DoubleGameController found under any UI root; if none exists,
			// nothing starts and the finish handling never runs.
			foreach (var root in UIRoot.list)
			{
				controller = root.GetComponentInChildren<DoubleGame.DoubleGameController>();
				if(controller != null)
				{
					break;
				}
			}
			
			if(controller != null)
			{
				controller.StartGame(startCoins, 0);
				controller.Finish += DoublerOnFinish;
			}
		}

		#endregion

		#region Handlers

		private void DoublerOnFinish(object sender, MiniGameFinishEventArgs miniGameFinishEventArgs)
		{
			finishCoins = miniGameFinishEventArgs.Coins;

			// After the doubler finishes, the game scene is reloaded, and the final coins go to
			// the coins controller only once that scene has loaded.
			ScenesManager.Instance.LevelLoaded += ScenesManager_LevelLoaded;
			ScenesManager.Instance.LoadCurrentGameScene();
		}

		private void ScenesManager_LevelLoaded()
		{
			ScenesManager.Instance.LevelLoaded -= ScenesManager_LevelLoaded;
			UIBridge.Instance.coinsController.FinishDoubler(finishCoins);
		}

		#endregion
	}
	#endregion

	[SerializeField]
	protected GameObject minigameParent;

	private readonly List<string> playedGames = new List<string>();

	#region Properties

	public bool MinigameCreated { get; private set; }

	#endregion

	public void ShowBonusGameWithAd()
	{
		string levelName = GetBonusGameScene(MinigamesMode.Ad);

        var loadScene = new LoadScene(levelName);
		var showGame = new ShowBonusGameAction(MinigamesMode.Ad);
		var loadBaseScene = new LoadScene();

		var chain = new LinearMultyAction(loadScene, showGame, loadBaseScene);

		chain.Execute();
	}

	public void ShowBonusGameWithPrize()
	{
		string levelName = GetBonusGameScene(MinigamesMode.Coins);
		var loadScene = new LoadScene(levelName);
		var showGame = new ShowBonusGameAction(MinigamesMode.Coins);
		var loadBaseScene = new LoadScene();

		// The lambda reads showGame.Coins when it runs, not when it is built, so running after
		// showGame it gets the value stored by the Hided handler.
		var addCoins = new FunctionalityAction(() => AddCoins(showGame));

		var chain = new LinearMultyAction(loadScene, showGame, loadBaseScene, addCoins);

		chain.Execute();
	}

	public void StartDoublerGame(long currentWin)
	{
		var loadScene = new LoadScene("Doubler");
		var doubler = new PlayDoubler(currentWin);
		
		LinearMultyAction chain = new LinearMultyAction(loadScene, doubler);

		chain.Execute();
	}

	#region Minigame

	private void AddCoins(ShowBonusGameAction bonusGame)
	{
		AddCoins(bonusGame.Coins);
	}

	private void AddCoins(long coins)
	{
		UIBridge.Instance.coinsController.AddCoins(coins);
	}

	/// <summary>
	/// Picks games without repeats: with games A, B, C and A, B already played, only C is a
	/// candidate. On the next call nothing is unplayed, so the history is cleared and all three are
	/// candidates again. Each choice is recorded in playedGames.
	/// </summary>
	private string GetBonusGameScene(MinigamesMode mode)
	{
		List<string> games = GetLoadedGames(mode);

		var unplayed = new List<string>();
		foreach (var game in games)
		{
			if (!playedGames.Contains(game))
			{
				unplayed.Add(game);
			}
		}

		if (unplayed.Count == 0)
		{
			playedGames.Clear();
			unplayed = games;
		}

		string currentGame = MathUtility.SelectRandomValue(unplayed.ToArray());
		playedGames.Add(currentGame);

		return currentGame;
	}



	private List<string> GetLoadedGames(MinigamesMode mode)
	{
		var result = new List<string>();

		var minigames = GameContext.GameFlow.Minigames;

		AssetsBundlesManager bundlesManager = ResourcesManager.Instance.assetsBundlesManager;

		foreach (var minigame in minigames)
		{
			var scene = minigame.Scene;
			// Coins mode accepts every minigame; Ad mode accepts only those flagged Ad.
			if ((mode == MinigamesMode.Ad && minigame.Ad) || mode == MinigamesMode.Coins)
			{
				// A scene is usable if it is not in an asset bundle or if its bundle needs no
				// preload.
				if (string.IsNullOrEmpty(scene.AssetBundleContainer))
				{
					result.Add(scene.Name);
				}
				else if(!bundlesManager.IsNeedToPreloadAssetBundle(scene.AssetBundleContainer))
				{
					result.Add(scene.Name);	
				}
			}
		}

		return result;
	}
	#endregion
}
