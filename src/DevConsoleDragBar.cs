using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The press area of a console drag bar: reports the pointer's y position when it is pressed and
/// released.
/// </summary>
public class DevConsoleDragBar : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public delegate void DragBarCallback(float y);

    private DragBarCallback m_PressCallback;
    private DragBarCallback m_ReleaseCallback;

    public void RegisterDragBarPress(DragBarCallback cb)
    {
        m_PressCallback = cb;
    }

    public void RegisterDragBarRelease(DragBarCallback cb)
    {
        m_ReleaseCallback = cb;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (m_PressCallback != null)
        {
            m_PressCallback(eventData.position.y);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (m_ReleaseCallback != null)
        {
            m_ReleaseCallback(eventData.position.y);
        }
    }
}
