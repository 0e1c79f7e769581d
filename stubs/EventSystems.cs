// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer and drag handler interfaces and their event data.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    /// <summary>
    /// Holds only these two fields and has a parameterless constructor, whereas Unity's takes an
    /// EventSystem and carries many more members.
    /// </summary>
    public class PointerEventData : BaseEventData
    {
        public GameObject pointerDrag;
        public Vector2 position;
    }
}
