/*
 * Wraps a UI Button with press feedback. A click plays a sound looked up by key, and pointer down
 * and up shrink and restore the button transform while it is interactable. ToggleHighlight runs or
 * stops an endless pulsing scale. The Button is fetched in Awake, and the click listener is added
 * on enable and removed on disable, so it is registered only while the component is active.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using UnityEngine.EventSystems;

namespace App.Components.UI
{
    [RequireComponent(typeof(Button))]
    public class GenericButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public TextMeshProUGUI label;
        public RectTransform buttonTransform;
        /// <summary>
        /// A null or empty key turns off the click sound.
        /// </summary>
        public string clickSoundKey = "click";

        private Button mButton;

        private void Awake()
        {
            mButton = GetComponent<Button>();
        }

        protected virtual void OnEnable()
        {
            // Paired with the removal in OnDisable, this keeps one registration per enable cycle;
            // overrides in subclasses need to call the base method to keep the click sound.
            mButton.onClick.AddListener(OnButtonDidTouch);
        }

        protected virtual void OnDisable()
        {
            mButton.onClick.RemoveListener(OnButtonDidTouch);
        }

        public Button RawButton { get { return mButton; } }

        public bool Interactable
        {
            get { return mButton.interactable; }
            set { mButton.interactable = value; }
        }

        /// <summary>
        /// Change the text of the button
        /// </summary>
        public void SetText(string message)
        {
            if (label != null)
            {
                label.text = message;
            }
        }

        public void ToggleHighlight(bool enable)
        {
            // Cancelling first stops a running pulse or press tween, so the new scale tween is the
            // only one driving the transform.
            LeanTween.cancel(buttonTransform.gameObject);

            if (enable)
            {
                // Scales up to 1.1 over half a second, then ping-pongs with no repeat limit (-1)
                // until a later call cancels it.
                LeanTween.scale(buttonTransform.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setRepeat(-1).setLoopPingPong();
            }
            else
            {
                LeanTween.scale(buttonTransform.gameObject, new Vector3(1, 1, 1), 0.25f);
            }
        }

        void OnButtonDidTouch()
        {
            if (!string.IsNullOrEmpty(clickSoundKey))
            {
                Singleton<SoundManager>.Instance.Play(clickSoundKey, 1.0f);
            }
        }

        #region Pointer

        public void OnPointerDown(PointerEventData eventData)
        {
            // Non-interactable buttons get no press animation, though the pointer events still
            // arrive.
            if (this.Interactable)
            {
                LeanTween.scale(buttonTransform.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.15f).setEaseInOutBack();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (this.Interactable)
            {
                LeanTween.scale(buttonTransform.gameObject, Vector3.one, 0.15f).setEaseInOutBack();
            }
        }

        #endregion
    }
}
