/*
 * Clickable box view that re-raises NGUI's OnClick message as the Click event and turns clicks on
 * or off by toggling its collider. Opening it marks it opened, plays the box animation and shows
 * either the loss object or the coin animation.
 */
using System;
using UnityEngine;

namespace GameBox
{
	public class GameBoxView : MonoBehaviour
	{
		[SerializeField]
		protected Animation boxAnimation;
		[SerializeField]
		protected CoinsAnimation coinsAnimation;
		[SerializeField]
		protected ParticleSystem coinsFX;
		[SerializeField]
		protected GameObject lossObject;

		private Collider cachedCollider;

		/// <summary>
		/// Resolves the component's collider once and reuses it on later reads.
		/// </summary>
		private Collider CachedCollider
		{
			get
			{
				if (cachedCollider == null)
				{
					cachedCollider = collider;
				}
				return cachedCollider;
			}
		}

		public bool IsEnabled
		{
			get
			{
				return CachedCollider.enabled;
			}
			set
			{
				CachedCollider.enabled = value;
			}
		}

		public bool IsOpened { get; private set; }

		public event EventHandler Click;

		public void OpenLoss()
		{
			IsOpened = true;

			boxAnimation.Play();
			lossObject.SetActive(true);
		}

		public void OpenWin(float animationSize)
		{
			IsOpened = true;

			boxAnimation.Play();
			coinsAnimation.Show(animationSize);
		}

		#region Handlers
		protected void OnClick()
		{
			EventHandler handler = Click;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
