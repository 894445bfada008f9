/*
 * Splash popup filled from SlibBridge's last sync info. Show(bool, mode) opens only when sync data
 * is ready; it sets the name label, texture and material, remembers the mode and preload flag,
 * then logs a show event for that mode. A click logs the matching click event, launches sync with
 * the stored flag and hides. The popup also hides itself when a level starts loading.
 */
using Slots.UICommon.Extensions;
using UnityEngine;

public class AdPopup : AnimatedPopup
{
	public enum AdShowingMode {Lobby, Exit, Bet}

	[SerializeField]
	protected UIButton button;
	[SerializeField]
	protected UITexture texture;
	[SerializeField]
	protected Material material;
	[SerializeField]
	protected Vector2 textureSize;
	[SerializeField]
	protected UILabel gameName;
	
	private bool startPreload;

	private AdShowingMode currentMode;

	#region Unity

	#region Handlers
	/// <summary>
	/// Subscribed in Start, so an open popup closes as soon as any level begins loading.
	/// </summary>
	private void ScenesManager_StartLevelLoading()
	{
		if (IsShowing)
		{
			Hide();
		}
	}
	#endregion

	protected override void Start()
	{
		base.Start();

		EventDelegate.Set(button.onClick, ButtonClick);
		ScenesManager.Instance.LevelStartLoading += ScenesManager_StartLevelLoading;
	}
	#endregion

	/// <summary>
	/// Returns the width factor that keeps a texture inside textureSize once its height is fitted.
	/// For example, textureSize 400x200 (ratio 2) and an 800x200 texture (ratio 4) give 2/4 = 0.5,
	/// while any texture no wider than ratio 2 gets 1.
	/// </summary>
	private float GetHorizontalScale(int width, int height)
	{
		float aspectRatio = width*1f/height;
		float desireTextureAspectRatio = textureSize.x/textureSize.y;
		float scaleX;

		if (aspectRatio > desireTextureAspectRatio)
		{
			scaleX = desireTextureAspectRatio/aspectRatio;
		}
		else
		{
			scaleX = 1f;
		}
		return scaleX;
	}

	protected virtual Texture2D GetTexture()
	{
		return SlibBridge.Instance.LastSyncInfo.splashTexture;
	}

	private void LogShowing(AdShowingMode mode)
	{
		switch (mode)
		{
			case AdShowingMode.Lobby:
				SlibBridge.SendEvent(string.Format("lobby_splash_show_launchno_{0}",
				GameContext.GameLogic.Turn), 14);
				break;
			case AdShowingMode.Exit:
				SlibBridge.SendEvent(string.Format("exit_splash_show_launchno_{0}",
				GameContext.GameLogic.Turn), 16);
				break;
			case AdShowingMode.Bet:
				SlibBridge.SendEvent(string.Format("bet_splash_show_launchno_{0}",
				GameContext.GameLogic.Turn), 18);
				break;
			default:
				throw new System.ArgumentOutOfRangeException();
		}
	}

	private void LogClick(AdShowingMode mode)
	{
		switch (mode)
		{
			case AdShowingMode.Lobby:
				SlibBridge.SendEvent(string.Format("lobby_splash_click_launchno_{0}",
				GameContext.GameLogic.Turn), 15);
				break;
			case AdShowingMode.Exit:
				SlibBridge.SendEvent(string.Format("exit_splash_click_launchno_{0}",
				GameContext.GameLogic.Turn), 17);
				break;
			case AdShowingMode.Bet:
				SlibBridge.SendEvent(string.Format("bet_splash_click_launchno_{0}",
				GameContext.GameLogic.Turn), 19);
				break;
			default:
				throw new System.ArgumentOutOfRangeException();
		}
	}

	public void Show(bool startPreloadAfterLaunchSync, AdShowingMode mode)
	{
		// Stored even when the popup does not open, and read later by ButtonClick.
		startPreload = startPreloadAfterLaunchSync;

		if (SlibBridge.Instance.IsSyncDataReady(false, true))
		{
			InitializeGameName();
			InitializeTexture();
			InitializeMaterial();

			// Set before Show so that a click logs against this mode.
			currentMode = mode;

			Show();
			
			LogShowing(mode);
		}
	}

	private void InitializeGameName()
	{
		if(gameName != null)
		{
			var syncData = SlibBridge.Instance.LastSyncInfo;
			gameName.text = syncData.name;
		}
	}

	private void InitializeMaterial()
	{
		if (material != null)
		{
			material.mainTexture = GetTexture();
		}
	}

	private void InitializeTexture()
	{
		if (texture != null)
		{
			Texture2D tex = GetTexture();

			// Scales the texture so its height matches textureSize.y. With the width factor, the
			// 800x200 texture in a 400x200 area gets 1 * 0.5 and is sized 400x100.
			float longestSize = textureSize.y/tex.height;

			float xMod = GetHorizontalScale(tex.width, tex.height);

			float modifier = longestSize*xMod;

			texture.mainTexture = tex;
			texture.SetDimensions((int) (tex.width*modifier), (int) (tex.height*modifier));
		}
	}

	public void ButtonClick()
	{
		LogClick(currentMode);

		SlibBridge.Instance.LaunchSync(startPreload);
		Hide();
	}
}
