/*
 * Relays pointer down and pointer up on this UI object to two events wired in the inspector, so a
 * press can start an action and its release can end it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchEvents : MonoBehaviour , IPointerUpHandler, IPointerDownHandler
{
    [SerializeField] UnityEvent OnTouchStart;
    [SerializeField] UnityEvent OnTouchEnd;
    Button Button;
    public void OnPointerUp(PointerEventData eventData)
    {
        OnTouchEnd.Invoke();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        OnTouchStart.Invoke();
    }
}
