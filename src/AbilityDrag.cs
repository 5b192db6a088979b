/*
 * Lets a UI ability icon be dragged with the pointer. While dragged it is dimmed and stops
 * blocking raycasts. When the drag ends it is restored, and it is destroyed unless a slot's drop
 * handler has marked it as slotted.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AbilityDrag : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IDropHandler
{
    // in order to be selected, only initialized once on start
    private RectTransform rectTransform;
    private Canvas canvas;
    private CanvasGroup cv;
    
    public bool isSlotted = false;
    public int abilityIndex;

    // Start is called before the first frame update
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        canvas = FindObjectOfType<Canvas>();
        cv = GetComponent<CanvasGroup>();
    }
    
    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void OnBeginDrag(PointerEventData eventData)
    {
        cv.alpha = 0.6f;
        // Turning off raycast blocking lets the pointer reach the slot beneath the icon, so the
        // slot's OnDrop can run and set isSlotted before OnEndDrag checks it.
        cv.blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        rectTransform.position += new Vector3(eventData.delta.x, eventData.delta.y, 0);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        cv.alpha = 1f;
        cv.blocksRaycasts = true;
        if (!isSlotted)
        {
            Destroy(this.gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }

    public void OnDrop(PointerEventData eventData)
    {
    }
}
