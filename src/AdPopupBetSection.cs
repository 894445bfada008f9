using UnityEngine;

/// <summary>
/// Uses a different sync texture and pauses the bet-control hiding animation while open.
/// </summary>
public class AdPopupBetSection : AdPopup
{
	/// <summary>
	/// Shows popup.
	/// </summary>
	public override void Show()
	{
		base.Show();
		UIBridge.Instance.betController.StopHidingAnimation();
	}

	protected override Texture2D GetTexture()
	{
		return SlibBridge.Instance.LastSyncInfo.texture;
	}

	/// <summary>
	/// Hides this popup.
	/// </summary>
	public override void Hide()
	{
		base.Hide();
		UIBridge.Instance.betController.ShowHidingAnimation();
	}
}
