/*
 * Three-circle prize wheel minigame. Starting sets the mode and runs an intro that fills the
 * sector labels from the maximum bet, after which the button spins. In coins mode, circle3 stops
 * on an arrow, then a weighted roll picks a coin sector on circle2, a coin sector on circle1, or
 * the mega bonus, and the win popup shows the result. In ad mode, circle3 stops on a bonus sector
 * and the bonus game popup opens. Closing either popup raises Hided with the coins field, which
 * each spin of circle1 or circle2 overwrites with its landing prize.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class WheelOfFortune : MinigameController
{
	private enum Circle1And2
	{
		Coins1,
		Coins2,
		Coins3,
		Arrow
	}

	private enum Circle3
	{
		Bonus,
		Arrow
	}

	private enum Mode
	{
		Coins,
		Game
	}

	[SerializeField]
	protected UIButton button;
	[SerializeField]
	protected GameObject circle1;
	[SerializeField]
	protected GameObject circle2;
	[SerializeField]
	protected GameObject circle3;
	[SerializeField]
	protected Animation mainAnimation;
	[SerializeField]
	protected UILabel megaBonus;
	[SerializeField]
	protected UILabel[] sectors1;
	[SerializeField]
	protected UILabel[] sectors2;
	[SerializeField]
	protected UILabel[] sectors3;
	[SerializeField]
	protected UILabel[] sectors4;
	[SerializeField]
	protected UILabel[] sectors5;
	[SerializeField]
	protected UILabel[] sectors6;
	[SerializeField]
	protected GameObject view;
    
    [SerializeField]
    protected GameObject labels;
    [SerializeField]
    protected GameObject stars;

	private BonusGamePopup bonusGamePopup;

	private Transform buttonTransform;

	private long coins;
	private Mode currentMode;
	private long[] prizes;
	private AnimatedWinPopup winPopup;

	#region Unity

	protected void Start()
	{
		winPopup = PopupsManager.Instance.bonunsCoinsPopup;
		bonusGamePopup = PopupsManager.Instance.bonunsGamePopup;

		GameObjectUtility.SetEventDelegate(button, ButtonClick);

		buttonTransform = button.transform;
	}
	#endregion

	public override void StartMiniGameWithoutAds()
	{
		currentMode = Mode.Coins;
        labels.SetActive(true);
        stars.SetActive(false);
		StartCoroutine(Intro());
	}

	public override void StartMiniGameWithAds()
	{
		currentMode = Mode.Game;
		// No prize in this mode: a coin prize of an earlier round must not be reported again.
		coins = 0;
        labels.SetActive(false);
        stars.SetActive(true);
		StartCoroutine(Intro());
	}

	#region Handlers
	private void BonusGamePopup_Hided()
	{
		bonusGamePopup.Hided -= BonusGamePopup_Hided;
		// Each popup handler unsubscribes itself, so one close reports the result once.
		Hide();
	}

	private void WinPopup_Hided()
	{
		winPopup.Hided -= WinPopup_Hided;
		Hide();
	}
	#endregion

	#region Rotation

	private IEnumerator ActivateCircle1()
	{
		yield return StartCoroutine(RotateCircle2Coroutine(Circle1And2.Arrow));

		mainAnimation.Play("ActiveCircle1");
		MasterAudio.PlaySound("Wheel Stop Sound");
		MasterAudio.PlaySound("Next Wheel Sound");
	}

	private IEnumerator ActivateCircle2()
	{
		yield return StartCoroutine(RotateCircle3Coroutine(Circle3.Arrow));

		mainAnimation.Play("ActiveCircle2");

		MasterAudio.PlaySound("Wheel Stop Sound");
		MasterAudio.PlaySound("Next Wheel Sound");

		yield return new WaitForSeconds(mainAnimation["ActiveCircle2"].length);
	}

	private IEnumerator ActivateMegaBonus()
	{
		yield return StartCoroutine(RotateCircle1Coroutine(Circle1And2.Arrow));

		mainAnimation.Play("ActiveMegaBonus");

		MasterAudio.PlaySound("Wheel Stop Sound");

		// Set after the rotation, because rotating circle1 to the arrow sets coins to 0.
		coins = prizes[6];

		yield return new WaitForSeconds(mainAnimation["ActiveMegaBonus"].length);
	}

	private IEnumerator BonusGame()
	{
		yield return StartCoroutine(RotateCircle3Coroutine(Circle3.Bonus));

		MasterAudio.PlaySound("Wheel Stop Sound");

		bonusGamePopup.Show();
		bonusGamePopup.Hided += BonusGamePopup_Hided;
	}

	private void ButtonClick()
	{
		RotateWheel();

		// Moving the button 10000 units aside takes it out of view, which keeps it from being
		// pressed again during the spin.
		buttonTransform.localPosition = new Vector3(10000, 0, 0);
	}

	private IEnumerator CoinsGame()
	{
		yield return StartCoroutine(ActivateCircle2());

		// Weighted roll after circle3 has stopped on an arrow. With values [50, 30], a roll of 40
		// lands on circle2 coins, 70 on circle1 coins, and 90 falls through to the mega bonus.
		int[] values = GameContext.GameLogic.WheelOfFortune;

		int value = MathUtility.GetRandom(0, 100);

		if(value <= values[0])
		{
			yield return StartCoroutine(CoinsOnCircle2());
		}
		else if(value <= values[0] + values[1])
		{
			yield return StartCoroutine(CoinsOnCircle1());
		}
		else
		{
			yield return StartCoroutine(ActivateCircle1());
			yield return StartCoroutine(ActivateMegaBonus());
		}

		// coins now holds the prize of the last coin circle that stopped, or prizes[6] after the
		// mega bonus.
		WinCoins();
	}

	private IEnumerator CoinsOnCircle1()
	{
		yield return StartCoroutine(ActivateCircle1());

		Circle1And2 element = MathUtility.SelectRandomValue(Circle1And2.Coins1, Circle1And2.Coins2, Circle1And2.Coins3);

		yield return StartCoroutine(RotateCircle1Coroutine(element));

		yield return new WaitForSeconds(1f);
	}

	private IEnumerator CoinsOnCircle2()
	{
		Circle1And2 element = MathUtility.SelectRandomValue(Circle1And2.Coins1, Circle1And2.Coins2, Circle1And2.Coins3);

		yield return StartCoroutine(RotateCircle2Coroutine(element));

		yield return new WaitForSeconds(1f);
	}

	private void Hide()
	{
		OnHided(coins);
	}

	private void Initialize(long maxBet)
	{
		// Prizes are multiples of the maximum bet; with maxBet 100 they are 150, 200, 250, 300,
		// 350, 400 and 800. The float products are truncated, so maxBet 3 gives 4 for the 1.5
		// entry.
		prizes = new long[]
		{
			(long) (maxBet*1.5f),
			maxBet*2,
			(long) (maxBet*2.5f),
			maxBet*3,
			(long) (maxBet*3.5f),
			maxBet*4,
			maxBet*8
		};

		// Indexes 0 to 2 are circle2's coin sectors and 3 to 5 are circle1's, matching the prizes
		// the rotate coroutines assign; index 6 is the mega bonus.
		InitializeSectors(sectors1, prizes[0]);
		InitializeSectors(sectors2, prizes[1]);
		InitializeSectors(sectors3, prizes[2]);
		InitializeSectors(sectors4, prizes[3]);
		InitializeSectors(sectors5, prizes[4]);
		InitializeSectors(sectors6, prizes[5]);

		megaBonus.text = prizes[6].ToString(CultureInfo.InvariantCulture);
	}

	private void InitializeSectors(UILabel[] sectors, long value)
	{
		string val = value.ToString(CultureInfo.InvariantCulture);

		foreach (UILabel sector in sectors)
		{
			sector.text = val;
		}
	}

	private IEnumerator Intro()
	{
		AudioManager.Instance.ChangePlaylist("Wheel Of Fortune");
		// The button stays disabled until the intro animation has played fully.
		button.isEnabled = false;

		Initialize(GameContext.GameLogic.Bet.MaxBet);

		mainAnimation.Play("Intro");

		yield return new WaitForSeconds(mainAnimation["Intro"].length);

		button.isEnabled = true;
	}

	/// <summary>
	/// The spin turns two full turns backward plus an offset picked from the listed angles for the
	/// target sector. That sector's prize is written to coins before the spin starts; the arrow
	/// writes 0.
	/// </summary>
	private IEnumerator RotateCircle1Coroutine(Circle1And2 element)
	{
		float time = UnityEngine.Random.Range(5, 7.5f);
		float angle = -720;

		switch (element)
		{
			case Circle1And2.Coins1:

				angle += MathUtility.SelectRandomValue(-120, -30, 60, 150, 240);
				coins = prizes[3];

				break;
			case Circle1And2.Coins2:

				angle += MathUtility.SelectRandomValue(-150, -60, 30, 120);
				coins = prizes[4];

				break;
			case Circle1And2.Coins3:

				angle += MathUtility.SelectRandomValue(-90, 0, 180);
				coins = prizes[5];

				break;
			case Circle1And2.Arrow:

				angle += 90;
				coins = 0;

				break;

			default:
				throw new ArgumentOutOfRangeException("element");
		}

		yield return StartCoroutine(StartTween(circle1, time, angle));
	}

	private IEnumerator RotateCircle2Coroutine(Circle1And2 element)
	{
		float time = UnityEngine.Random.Range(5, 7.5f);
		float angle = -720;

		switch (element)
		{
			case Circle1And2.Coins1:

				angle += MathUtility.SelectRandomValue(-135, -120, -75, -30, 30, 75, 120);
				coins = prizes[0];

				break;
			case Circle1And2.Coins2:

				angle += MathUtility.SelectRandomValue(-150, -105, -45, 15, 60, 105);
				coins = prizes[1];

				break;
			case Circle1And2.Coins3:

				angle += MathUtility.SelectRandomValue(-120, -60, -15, 45, 135, 195);
				coins = prizes[2];

				break;
			case Circle1And2.Arrow:

				angle += MathUtility.SelectRandomValue(-180, -90, 0, 90, 180);
				coins = 0;

				break;

			default:
				throw new ArgumentOutOfRangeException("element");
		}

		yield return StartCoroutine(StartTween(circle2, time, angle));
	}

	private IEnumerator RotateCircle3Coroutine(Circle3 element)
	{
		float time = UnityEngine.Random.Range(5, 7.5f);
		float angle = 720;

		switch (element)
		{
			case Circle3.Bonus:

				// Steps of 36 degrees land on bonus sectors, and the extra 18 lands on arrows. For
				// example, a step of 2 with Arrow gives 720 + 72 + 18 = 810, tweened to -810.
				angle += MathUtility.GetRandom(0, 3)*18*2;

				break;
			case Circle3.Arrow:

				angle += MathUtility.GetRandom(0, 3)*18*2 + 18;

				break;

			default:
				throw new ArgumentOutOfRangeException("element");
		}

		yield return StartCoroutine(StartTween(circle3, time, -angle));
	}

	private void RotateWheel()
	{
		switch (currentMode)
		{
			case Mode.Coins:

				StartCoroutine(CoinsGame());

				break;

			case Mode.Game:
				StartCoroutine(BonusGame());
				break;

			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// Spins in three phases that add up to the given time: 1 s linear to 2 degrees, then an
	/// ease-out to angle - 2, then 1 s ease-in to angle. Setting from after each Begin overrides
	/// the start angle Begin reads from the current rotation, which is wrapped into 0 to 360.
	/// </summary>
	private IEnumerator StartTween(GameObject circle, float time, float angle)
	{
		TweenRotationZ tween = TweenRotationZ.Begin(circle, 1f, 2f);
		tween.method = UITweener.Method.Linear;
		yield return new WaitForSeconds(1f);

		tween = TweenRotationZ.Begin(circle, time - 2f, angle - 2f);
		tween.from = 2f;
		tween.method = UITweener.Method.EaseOut;

		yield return new WaitForSeconds(time - 2f);

		tween = TweenRotationZ.Begin(circle, 1f, angle);
		tween.from = angle - 2f;
		tween.method = UITweener.Method.EaseIn;

		yield return new WaitForSeconds(1f);
	}
	#endregion

	private void WinCoins()
	{
		MasterAudio.PlaySound("Wheel Stop Sound");

		winPopup.Show(coins);
		winPopup.Hided += WinPopup_Hided;
	}
}
