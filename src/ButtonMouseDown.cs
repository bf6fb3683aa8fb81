/*
 * Turns pointer press and release on this UI object into two UnityEvents that can be assigned in
 * the inspector, so listeners can react separately to a press and its release.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine;

public class ButtonMouseDown : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    [System.Serializable]
    public class ButtonDownEvent : UnityEvent { }

    [System.Serializable]
    public class ButtonUpEvent : UnityEvent { }

    public ButtonDownEvent OnDown = new ButtonDownEvent();
    public ButtonUpEvent OnUp = new ButtonUpEvent();

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDown.Invoke();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        OnUp.Invoke();
    }
}
