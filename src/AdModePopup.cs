/*
 * Popup offering the ad minigame mode. Showing it and each button press send an event tagged with
 * the current turn. Accepting switches GameLogic.MinigamesMode to Ad before hiding, while
 * declining only hides.
 */
using UnityEngine;

public class AdModePopup : AnimatedPopup
{
	[SerializeField]
	protected UIButton noButton;
	[SerializeField]
	protected UIButton okButton;

	#region Unity

	protected override void Start()
	{
		base.Start();

		// EventDelegate.Set replaces any handlers already on the button, so a click runs only this
		// one.
		EventDelegate.Set(okButton.onClick, OkButtonClick);
		EventDelegate.Set(noButton.onClick, NoButtonClick);
	}
	#endregion

	/// <summary>
	/// Shows popup.
	/// </summary>
	public override void Show()
	{
		base.Show();
		SlibBridge.SendEvent(string.Format("admodesplash_shown_launchno_{0}",
			GameContext.GameLogic.Turn), 13);
	}

	#region Handlers
	private void NoButtonClick()
	{
		SlibBridge.SendEvent(string.Format("admode_reject_launchno_{0}",
			GameContext.GameLogic.Turn), 12);
		Hide();
	}

	private void OkButtonClick()
	{
		SlibBridge.SendEvent(string.Format("admode_accept_launchno_{0}",
			GameContext.GameLogic.Turn), 11);
		GameContext.GameLogic.MinigamesMode = MinigamesMode.Ad;
		Hide();
	}
	#endregion
}
