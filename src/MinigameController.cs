/*
 * Abstract base for a minigame that registers itself as the static Instance on Awake. It reports
 * its result through Hided, which subclasses raise via OnHided with the coins won.
 */
using System;
using UnityEngine;

public abstract class MinigameController : MonoBehaviour
{
	public abstract void StartMiniGameWithoutAds();

	public abstract void StartMiniGameWithAds();

	#region Events

	public event Action<long> Hided;

	#endregion

	#region Unity

	protected void Awake()
	{
		Instance = this;
	}

	#endregion

	public static MinigameController Instance { get; private set; }

	#region Handlers

	protected void OnHided(long coins)
	{
		Action<long> handler = Hided;
		if (handler != null)
		{
			handler(coins);
		}
	}

	#endregion
}
