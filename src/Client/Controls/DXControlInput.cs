// Stands in for the client's pointer routing: passes the engine's pointer events on to the DXControl on the same object.
using UnityEngine;
using UnityEngine.EventSystems;

namespace Client.Controls
{
    public sealed class DXControlInput : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, IScrollHandler, IDragHandler
    {
        /// <summary>
        /// The control is looked up with GetComponent on every access rather than cached.
        /// </summary>
        private DXControl Control => GetComponent<DXControl>();

        private bool Active
        {
            get
            {
                DXControl control = Control;
                // Events are forwarded only while a DXControl exists on the object, is not
                // disposed and is Enabled. IsControl is enforced through this component's enabled
                // flag instead.
                return control != null && !control.IsDisposed && control.Enabled;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Each handler re-checks Active and then calls Control again, so the DXControl is
            // looked up twice per forwarded event.
            if (Active) Control.OnMouseClick(eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (Active) Control.OnMouseDown(eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (Active) Control.OnMouseUp(eventData);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (Active) Control.OnMouseEnter(eventData);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Pointer exit forwards no event data, so MouseLeave handlers get null.
            if (Active) Control.OnMouseLeave();
        }

        public void OnScroll(PointerEventData eventData)
        {
            if (Active) Control.OnMouseWheel(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Drag events reach the control only while Active holds, so a drag that continues
            // after the control is disabled stops reaching MouseDrag.
            if (Active) Control.OnMouseDrag(eventData);
        }
    }
}
