using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex
{
    /// <summary>
    /// Hands out copies of the prefabs under loadPath in Resources, and takes them back to reuse.
    /// </summary>
    public class GameObjectFactory : MonoSingleton<GameObjectFactory>
    {
        public string loadPath;

        private readonly Dictionary<string, Stack<GameObject>> parkedItems = new Dictionary<string, Stack<GameObject>>();

        /// <summary>
        /// An active object: one parked under that name when there is one, else a new copy of the
        /// prefab at loadPath + name.
        /// </summary>
        public GameObject GetItem(string name)
        {
            if (parkedItems.TryGetValue(name, out Stack<GameObject> parked) && parked.Count > 0)
            {
                GameObject item = parked.Pop();
                item.SetActive(true);
                return item;
            }
            return Instantiate(Resources.Load<GameObject>(loadPath + name));
        }

        /// <summary>
        /// Hides the object and parks it under the factory for the next GetItem of that name.
        /// </summary>
        public void PushItem(string name, GameObject go)
        {
            go.SetActive(false);
            go.transform.SetParent(transform);
            if (!parkedItems.TryGetValue(name, out Stack<GameObject> parked))
            {
                parked = new Stack<GameObject>();
                parkedItems.Add(name, parked);
            }
            parked.Push(go);
        }
    }
}
