using System;
using System.Globalization;
using GameBox;
using UnityEngine;

namespace DoubleGame
{
	/// <summary>
	/// Double or nothing: each box the player opens doubles the coins or loses them all, and the
	/// take button ends the game with the coins as they stand.
	/// </summary>
	public class DoubleGameController : MonoBehaviour
	{
		[SerializeField]
		protected GameBoxView[] boxes;
		[SerializeField]
		protected UIButton takeButton;
		[SerializeField]
		protected UILabel coinsLabel;

		private long coins;
		private bool isPlaying;

		public event EventHandler<MiniGameFinishEventArgs> Finish;

		#region Unity

		protected void Start()
		{
			foreach (var box in boxes)
			{
				box.Click += Box_Click;
			}
			EventDelegate.Set(takeButton.onClick, TakeButtonClick);
		}

		#endregion

		/// <summary>
		/// step is how many times the coins were doubled before; every box choice here stands
		/// alone, so it is not used.
		/// </summary>
		public void StartGame(long coins, int step)
		{
			this.coins = coins;
			isPlaying = true;
			ShowCoins();
		}

		private void ShowCoins()
		{
			coinsLabel.text = coins.ToString(CultureInfo.InvariantCulture);
		}

		private void OnFinish()
		{
			isPlaying = false;
			foreach (var box in boxes)
			{
				box.IsEnabled = false;
			}
			EventHandler<MiniGameFinishEventArgs> handler = Finish;
			if (handler != null)
			{
				handler(this, new MiniGameFinishEventArgs(coins));
			}
		}

		#region Handlers

		/// <summary>
		/// An opened box is turned off, and so is every box once the game is over, so that they take
		/// no more taps.
		/// </summary>
		private void Box_Click(object sender, EventArgs e)
		{
			var box = (GameBoxView)sender;
			box.IsEnabled = false;
			if (MathUtility.GetRandom(0, 2) == 0)
			{
				coins *= 2;
				box.OpenWin(1f);
				ShowCoins();
			}
			else
			{
				coins = 0;
				box.OpenLoss();
				ShowCoins();
				OnFinish();
			}
		}

		private void TakeButtonClick()
		{
			if (isPlaying)
			{
				OnFinish();
			}
		}

		#endregion
	}
}
