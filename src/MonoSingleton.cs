/*
 * Gives each MonoBehaviour subclass T a static Instance that is found or created on first use. The
 * getter looks for an existing T in the scene, and if there is none it adds T to a GameObject
 * named after the type.
 */
using UnityEngine;

namespace ElbeMex
{
    /// <summary>
    /// 继承MonoBehaviour的单例类
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class MonoSingleton<T> : MonoBehaviour
        where T : MonoSingleton<T>
    {
        static T mInstance;
        public static T Instance
        {
            get
            {
                // Unity's == treats a destroyed component as null, so after the cached instance is
                // destroyed the next access searches the scene again.
                if (mInstance == null)
                {
                    mInstance = FindObjectOfType<T>();
                    // When several instances exist, the getter logs a warning and keeps the first
                    // one that FindObjectOfType returned.
                    if (FindObjectsOfType<T>().Length > 1)
                    {
                        Debug.LogWarning("单例" + typeof(T) + "有不止一个");
                        return mInstance;
                    }

                    if (mInstance == null)
                    {
                        string typeName = typeof(T).Name;
                        var go = GameObject.Find(typeName);
                        // An existing GameObject with the type's name is reused. Only this path
                        // marks the object to survive scene loads.
                        if (go == null)
                        {
                            go = new GameObject(typeName);
                        }
                        mInstance = go.AddComponent<T>();
                        DontDestroyOnLoad(go);

                        Debug.LogFormat("未找到单例{0}，已创建新的单例", typeName);
                    }
                }

                return mInstance;
            }
        }
    }
}
