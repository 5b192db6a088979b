// stand-in for the Unity engine: pointer event data and the handler interfaces the scripts
// implement. The host calls the handlers as the EventSystem would.
namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 delta;
        public GameObject pointerDrag;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }

    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }

    public interface IDragHandler { void OnDrag(PointerEventData eventData); }

    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public interface IDropHandler { void OnDrop(PointerEventData eventData); }

    public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
}
