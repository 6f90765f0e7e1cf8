/*
 * Extends EventTrigger so UI code can attach plain delegates to the pointer, drag, scroll and
 * selection events of a GameObject. Add returns the listener already on the object, or attaches
 * one if there is none. Each handler forwards its event to the matching delegate only when that
 * delegate is set. Clicks are split into single and double by clickCount. Of the delegate types
 * declared here, only VoidDelegate and EventDelegate have fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// ===============================================================
/// 扩充ＵＩ按钮事件：
/// ＵＩ是ＵＧＵＩ的　给按钮赋予事件
/// ===============================================================
public class EventTriggerListener : EventTrigger
{
    /// <summary>
    /// Callers set these fields; assigning with = replaces any earlier handler on this listener.
    /// </summary>
    public delegate void VoidDelegate(PointerEventData eventData);
    public VoidDelegate onPointerClick;
    public VoidDelegate onPointerDoubleClick;
    public VoidDelegate onPointerDown;
    public VoidDelegate onPointerEnter;
    public VoidDelegate onPointerExit;
    public VoidDelegate onPointerUp;
    public VoidDelegate onPointerMove;
    public VoidDelegate onScroll;
    public VoidDelegate onBeginDrag;
    public VoidDelegate onDrag;
    public VoidDelegate onEndDrag;
    /// <summary>
    /// These delegate types have no fields in this class.
    /// </summary>
    public delegate void BoolDelegate(bool state);
    public delegate void EventDelegate(BaseEventData baseEventData);
    public delegate void FloatDelegate(float delta);
    public delegate void KeyCodeDelegate(KeyCode key);
    public delegate void ObjectDelegate(GameObject obj);
    public delegate void VectorDelegate(Vector2 delta);

    public EventDelegate onSelect;
    public EventDelegate onDeselect;

    /// <summary>
    /// Add a new event trigger listener to the specified game object.
    /// </summary>

    static public EventTriggerListener Add(Transform transform)
    {
        // Reusing an existing component keeps one listener per object, so repeated Add calls
        // return the same instance.
        EventTriggerListener listener = transform.GetComponent<EventTriggerListener>();
        if (listener == null) listener = transform.gameObject.AddComponent<EventTriggerListener>();
        return listener;
    }

    /// <summary>
    /// Remove a event trigger listener if possible to the specified game object.
    /// </summary>

    static public void Remove(Transform transform)
    {
        EventTriggerListener listener = transform.GetComponent<EventTriggerListener>();
        // Destroy removes the component at the end of the current frame, so its delegates can
        // still fire during this frame.
        if (listener != null) Destroy(listener);
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Example: the first click of a fast double click has clickCount 1 and fires
        // onPointerClick; the second has clickCount 2 and fires only onPointerDoubleClick. A third
        // fast click (clickCount 3) also counts as a double.
        if (eventData.clickCount == 1 && onPointerClick != null) onPointerClick(eventData);
        if (eventData.clickCount >= 2 && onPointerDoubleClick != null) onPointerDoubleClick(eventData);
    }
    public override void OnPointerDown(PointerEventData eventData) { if (onPointerDown != null) onPointerDown(eventData); }
    public override void OnPointerEnter(PointerEventData eventData) { if (onPointerEnter != null) onPointerEnter(eventData); }
    public override void OnPointerExit(PointerEventData eventData) { if (onPointerExit != null) onPointerExit(eventData); }
    public override void OnPointerUp(PointerEventData eventData) { if (onPointerUp != null) onPointerUp(eventData); }
    /// <summary>
    /// Unlike the other handlers, this one is not an override of an EventTrigger method.
    /// </summary>
    public void OnPointerMove(PointerEventData eventData) { if (onPointerMove != null) onPointerMove(eventData); }
    public override void OnScroll(PointerEventData eventData) { if (onScroll != null) onScroll(eventData); }
    public override void OnBeginDrag(PointerEventData eventData) { if (onBeginDrag != null) onBeginDrag(eventData); }
    public override void OnDrag(PointerEventData eventData) { if (onDrag != null) onDrag(eventData); }
    public override void OnEndDrag(PointerEventData eventData) { if (onEndDrag != null) onEndDrag(eventData); }
    public override void OnSelect(BaseEventData eventData) { if (onSelect != null) onSelect(eventData); }
    public override void OnDeselect(BaseEventData eventData) { if (onDeselect != null) onDeselect(eventData); }
}
