/*
 * Raises MouseDown, MouseDragging and MouseUp from Unity's mouse callbacks on this object's
 * collider, and moves the transform with the mouse on each drag callback.
 */
using System;
using UnityEngine;

namespace ElbeMex
{
    public class Dragable : MonoBehaviour
    {
        bool isDragging;
        Vector3 originPos;

        public event Action MouseDown;
        public event Action MouseDragging;
        public event Action MouseUp;
        private void OnMouseDown()
        {
            originPos = transform.position;
            MouseDown?.Invoke();
        }

        private void OnMouseDrag()
        {
            // FollowMouse runs before the event, so MouseDragging handlers see the updated
            // position.
            transform.FollowMouse();
            MouseDragging?.Invoke();
        }

        private void OnMouseUp()
        {
            MouseUp?.Invoke();
        }
    }
}
