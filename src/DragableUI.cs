using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace ElbeMex
{
    public class DragableUI : MonoBehaviour, IPointerClickHandler, IPointerUpHandler
    {

        bool isDragging;

        public UnityEvent MouseDown;
        public UnityEvent MouseDragging;

        public UnityEvent MouseUp;

        /// <summary>
        /// A drag starts on click. The object then follows the pointer every frame until a later
        /// pointer up, which fires MouseUp once; that release is no click, so it does not start
        /// the drag again.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            isDragging = true;
            MouseDown?.Invoke();
        }

        // Update is called once per frame
        void Update()
        {
            if (isDragging)
            {
                transform.FollowMouse();
                MouseDragging?.Invoke();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (isDragging)
            {
                isDragging = false;
                eventData.eligibleForClick = false;
                MouseUp?.Invoke();
            }
        }
    }
}
