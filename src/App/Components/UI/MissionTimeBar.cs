/*
 * Animates a fill bar for the fraction of time left, and makes the bar and its border blink in a
 * warning colour once the fill is at or below a threshold. Refresh tweens the fill from its
 * current amount to the new fraction. On each tween step it starts or stops the blinking. Reset
 * refills the bar and stops blinking. The two blink tween handles are shared state, and null means
 * that image is not blinking.
 */
#region Namespaces

using System;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace App.Components.UI
{
	public class MissionTimeBar : MonoBehaviour
	{
		#region Fields

		public Image sliderImage;
		public Image bordersImage;

		public Color normalColor;
		public Color warningColor;

		/// <summary>
		/// Compared with the 0–1 fill fraction, not with seconds: at 0.25, a bar 25% full or less
		/// blinks.
		/// </summary>
		public float warningThreshold;

		public float animationDuration;

		private LTDescr mSliderBlinkingAnim;
		private LTDescr mBordersBlinkingAnim;

		#endregion

		#region Methods

		private void Start()
		{
			sliderImage.color = normalColor;
			bordersImage.color = normalColor;
		}

		public void Reset()
		{
			sliderImage.fillAmount = 1f;

			ToggleBlinking(false);
		}

		public void Refresh(float remainingTime, float totalTime, Action onComplete = null)
		{
			// Example: 15 of 60 seconds left gives 0.25. A zero or negative total shows a full bar
			// instead of dividing by it.
			float to = totalTime > 0f ? Mathf.Clamp01(remainingTime / totalTime) : 1f;
			// Drops any earlier fill tween on this object, so two tweens never write the fill at
			// once.
			LeanTween.cancel(gameObject);
			LeanTween.value(gameObject, sliderImage.fillAmount, to, animationDuration).setOnUpdate((value) =>
			{
				sliderImage.fillAmount = value;

				// An empty bar (value 0) stops blinking rather than starting it.
				if(value > 0f && value <= warningThreshold)
				{
					ToggleBlinking(true);
				}
				else
				{
					ToggleBlinking(false);
				}
			}).setOnComplete(onComplete);
		}

		private void ToggleBlinking(bool enable)
		{
			if(enable)
			{
				// These null checks keep one looping tween per image while this runs on every
				// tween step.
				if(mSliderBlinkingAnim == null)
				{
					// Ping-pongs to the warning colour and back with no end (repeat -1), 0.2 s per
					// leg.
					mSliderBlinkingAnim = LeanTween.color(sliderImage.rectTransform, warningColor, 0.2f).setRepeat(-1).setLoopPingPong();
				}

				if(mBordersBlinkingAnim == null)
				{
					mBordersBlinkingAnim = LeanTween.color(bordersImage.rectTransform, warningColor, 0.2f).setRepeat(-1).setLoopPingPong();
				}
			}
			else
			{
				CancelTween(mSliderBlinkingAnim);
				CancelTween(mBordersBlinkingAnim);
				mSliderBlinkingAnim = null;
				mBordersBlinkingAnim = null;

				sliderImage.color = normalColor;
				bordersImage.color = normalColor;
			}
		}

		private void CancelTween(LTDescr tween)
		{
			if(tween == null)
				return;

			LeanTween.cancel(tween.uniqueId);
		}

		#endregion
	}
}
