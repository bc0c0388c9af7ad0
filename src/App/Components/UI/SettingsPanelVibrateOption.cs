/*
 * A settings entry whose icon shows the player's vibrate setting. With automaticSync, Start sets
 * the icon without animation, and it is animated whenever the player's setting changes while the
 * component is enabled.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

namespace App.Components.UI
{
	public class SettingsPanelVibrateOption : SettingsPanelOption
	{
		#region Fields

		public Image icon;
		public Sprite onSprite;
		public Sprite offSprite;

		public float animationDuration;

		public bool automaticSync;

		#endregion

		#region Methods

		private void Start()
		{
			if(automaticSync)
			{
				Toggle(Singleton<Player>.Instance.VibrateOn, false);
			}
		}

		private void OnEnable()
		{
			Player.OnVibrateSettingDidChange += OnVibrateSettingDidChange;
		}

		private void OnDisable()
		{
			Player.OnVibrateSettingDidChange -= OnVibrateSettingDidChange;
		}

		#endregion

		#region Methods

		public void Toggle(bool enabled, bool animated = true)
		{
			if(animated)
			{
				// Spends half the duration fading out, swaps the sprite at full transparency, then
				// spends the other half fading back in.
				LTSeq seq = LeanTween.sequence(true);
				seq.append(LeanTween.alpha(icon.rectTransform, 0f, animationDuration / 2f));
				seq.append(() =>
				{
					icon.sprite = enabled ? onSprite : offSprite;
				});
				seq.append(LeanTween.alpha(icon.rectTransform, 1f, animationDuration / 2f));
			}
			else
			{
				icon.sprite = enabled ? onSprite : offSprite;
			}
		}

		private void OnVibrateSettingDidChange(bool enabled)
		{
			if(!automaticSync)
				return;

			Toggle(enabled);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Shown only when the base rule allows it and the device can vibrate.
		/// </summary>
		public override bool Available
		{
			get
			{
				return base.Available && Vibration.IsAvailable();
			}
		}

		#endregion
	}
}
