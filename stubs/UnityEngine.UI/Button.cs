// Stand-in for UnityEngine.UI's Selectable and Button (the engine cannot be had here): the host
// presses a button through OnPointerClick, as the event system would.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // As in Unity, a CanvasGroup above with interactable off disables the selectable.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                    return false;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_OnClick.Invoke();
        }
    }
}
