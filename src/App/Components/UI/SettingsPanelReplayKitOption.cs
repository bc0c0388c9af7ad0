/*
 * A settings entry whose icon shows the player's ReplayKit setting with on and off sprites. With
 * automaticSync, Start sets the icon without animation, and the player's change event, subscribed
 * while enabled, animates later changes. Toggle can also be called directly. The entry is offered
 * only when the base rule allows it and the replay manager reports support.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

namespace App.Components.UI
{
	public class SettingsPanelReplayKitOption : SettingsPanelOption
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
				Toggle(Singleton<Player>.Instance.ReplayKitOn, false);
			}
		}

		private void OnEnable()
		{
			Player.OnReplayKitSettingDidChange += OnReplayKitSettingDidChange;
		}

		private void OnDisable()
		{
			Player.OnReplayKitSettingDidChange -= OnReplayKitSettingDidChange;
		}

		#endregion

		#region Methods

		public void Toggle(bool enabled, bool animated = true)
		{
			if(animated)
			{
				// Fades out over half the duration, swaps the sprite while invisible, then fades
				// back in, so the whole swap takes animationDuration.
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

		private void OnReplayKitSettingDidChange(bool enabled)
		{
			if(!automaticSync)
				return;

			Toggle(enabled);
		}

		#endregion

		#region Properties

		public override bool Available
		{
			get
			{
				bool deviceSupportsReplayKit = Singleton<ReplayManager>.Instance.IsAvailable();
				return base.Available && deviceSupportsReplayKit;
			}
		}

		#endregion
	}
}
