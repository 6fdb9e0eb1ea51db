/*
 * Creates a single instance of T on the first Instance access by invoking its parameterless
 * non-public constructor through reflection. If T has no such constructor, for example only public
 * or parameterized ones, the getter throws.
 */
using System;
using System.Reflection;

namespace ElbeMex
{
    /// <summary>
    /// 单例类
    /// </summary>
    public abstract class Singleton<T> where T : Singleton<T>
    {
        private static T mInstance;
        public static T Instance
        {
            get
            {
                if (mInstance == null)
                {             
                    var ctor = Array.Find(typeof(T).GetConstructors(BindingFlags.NonPublic| BindingFlags.Instance), 
                        c => c.GetParameters().Length == 0);

                    if (ctor == null)
                    {
                        throw new Exception("Non-public ctot() not found!");
                    }

                    mInstance = ctor.Invoke(null) as T;
                }
                return mInstance;
            }
        }
    }
}
