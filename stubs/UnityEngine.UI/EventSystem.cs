// Stand-in for UnityEngine.EventSystems (the engine cannot be had here): no raycasting. The host
// delivers clicks itself and says through EventSystem.PointerOverUI whether the touch is over UI.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>Stand-in only: set by the host when it delivers a click; nothing else clears it.</summary>
        public static bool PointerOverUI { get; set; }

        public bool IsPointerOverGameObject() { return PointerOverUI; }

        public bool IsPointerOverGameObject(int pointerId) { return PointerOverUI; }

        private void OnEnable() { current = this; }

        private void OnDisable()
        {
            if (current == this)
                current = null;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
