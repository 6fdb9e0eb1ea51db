/*
 * Base pool backed by a stack. Allocate pops a cached item, or asks mFactory for a new one when
 * the stack is empty. Subclasses set mFactory and define Recycle, and CurCount counts only cached
 * items.
 */
using System.Collections.Generic;

namespace ElbeMex
{
    public abstract class Pool<T> : IPool<T>
    {
        protected IObjectFactory<T> mFactory;

        protected Stack<T> mCachedStack = new Stack<T>();

        public T Allocate()
        {
            if (mCachedStack.Count <= 0)
            {
                return mFactory.Create();
            }
            return mCachedStack.Pop();
        }

        public abstract bool Recycle(T obj);

        public int CurCount => mCachedStack.Count;
    }
}
