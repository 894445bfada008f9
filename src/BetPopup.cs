using UnityEngine;

/// <summary>
/// Hides itself after showTime seconds; zero or less keeps it open.
/// </summary>
public class BetPopup : AnimatedPopup
{
	[SerializeField]
	protected UILabel betLabel;
	[SerializeField]
	protected UILabel crystalLabel;
	[SerializeField]
	protected float showTime;
	
	private float startTime;

	protected void Update()
	{
		if(IsShowing && showTime > 0f && Time.time - startTime > showTime)
		{
			// IsShowing stays true while the hide animation plays, so the timer is stopped to hide once.
			startTime = float.PositiveInfinity;
			Hide();
		}
	}

	public void Show(string betText, string crystalText)
	{
		betLabel.text = betText;
		crystalLabel.text = crystalText;
		if (!IsShowing)
		{
			Show();
		}
		// Reset even when already showing, so repeated calls extend the display time.
		startTime = Time.time;
	}
}
