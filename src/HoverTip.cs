/*
 * Shows a tooltip once the pointer rests on this element for half a second, by raising
 * HoverManager's hover event with tipToShow and the mouse position. Raises the lose-focus event
 * when the pointer leaves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;
using UnityEngine.EventSystems;

public class HoverTip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string tipToShow;
    private float timeToWait = 0.5f;
    
    // Start counting when hovering over this object
    public void OnPointerEnter(PointerEventData eventData)
    {
        StopAllCoroutines();
        StartCoroutine(StartTimer());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Stopping the timer here keeps a tip from appearing after the pointer has left.
        StopAllCoroutines();
        HoverManager.OnMouseLoseFocus.Invoke();
    }

    void ShowMessage()
    {
        HoverManager.OnMouseHover.Invoke(tipToShow, Input.mousePosition);
    }

    IEnumerator StartTimer()
    {
        yield return new WaitForSeconds(timeToWait);
        ShowMessage();
    }
}
