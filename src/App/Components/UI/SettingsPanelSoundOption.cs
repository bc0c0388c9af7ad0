/*
 * A settings entry whose icon shows whether sound is on, as the inverse of the sound manager's
 * mute flag. With automaticSync, Start sets the icon without animation, and each mute change while
 * enabled animates it.
 */
#region Namespaces

using UnityEngine;
using UnityEngine.UI;

#endregion

namespace App.Components.UI
{
	public class SettingsPanelSoundOption : SettingsPanelOption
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
				bool mute = Singleton<SoundManager>.Instance.IsMute;
				Toggle(!mute, false);
			}
		}

		private void OnEnable()
		{
			SoundManager.OnMuteChanged += OnSoundMuteDidChange;
		}

		private void OnDisable()
		{
			SoundManager.OnMuteChanged -= OnSoundMuteDidChange;
		}

		/// <summary>
		/// isOn means sound plays, so callers pass !mute. The animated path fades out, swaps the
		/// sprite, then fades back in.
		/// </summary>
		public void Toggle(bool isOn, bool animated = true)
		{
			if(animated)
			{
				LTSeq seq = LeanTween.sequence(true);
				seq.append(LeanTween.alpha(icon.rectTransform, 0f, animationDuration / 2f));
				seq.append(() =>
				{
					icon.sprite = isOn ? onSprite : offSprite;
				});
				seq.append(LeanTween.alpha(icon.rectTransform, 1f, animationDuration / 2f));
			}
			else
			{
				icon.sprite = isOn ? onSprite : offSprite;
			}
		}

		private void OnSoundMuteDidChange(bool mute)
		{
			if(!automaticSync)
				return;

			Toggle(!mute);
		}

		#endregion
	}
}
