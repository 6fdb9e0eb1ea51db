using System;
using UnityEngine;

namespace ElbeMex
{
    public static class TransformExtension
    {
        /// <summary>
        /// Resets the local position, rotation and scale.
        /// </summary>
        public static void Identity(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Puts the transform under parent, then resets it there.
        /// </summary>
        public static void Identity(this Transform transform, Transform parent)
        {
            transform.SetParent(parent);
            transform.Identity();
        }

        /// <summary>
        /// Moves the transform to the mouse's world position, keeping its own z.
        /// </summary>
        public static void FollowMouse(this Transform transform)
        {
            Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(mouse.x, mouse.y, transform.position.z);
        }
    }

    public static class ColorExtension
    {
        public static Color SetAlpha(this Color color, float alpha)
        {
            return new Color(color.r, color.g, color.b, alpha);
        }
    }

    /// <summary>
    /// Messages for behaviours: what they register is recorded, so it can be removed by name.
    /// </summary>
    public static class MonoBehaviourExtension
    {
        public static void Register(this MonoBehaviour monoBehaviour, string name, Action<object> action)
        {
            MsgDispatcher.Register(name, action);
            MsgDispatcher.RegisterMono(monoBehaviour, MsgRecord.Allocate(name, action));
        }

        public static void UnRegister(this MonoBehaviour monoBehaviour, string name)
        {
            MsgDispatcher.UnRegisterMono(monoBehaviour, name);
        }

        public static void SendMsg(this MonoBehaviour monoBehaviour, string name, object data)
        {
            MsgDispatcher.Send(name, data);
        }
    }
}
