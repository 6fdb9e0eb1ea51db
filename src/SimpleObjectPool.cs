/*
 * A pool that gets new items from a caller's delegate. It can pre-fill initCount items and can run
 * an optional reset action on each recycled item. Recycle accepts every item and always returns
 * true.
 */
using System;

namespace ElbeMex
{
    public class SimpleObjectPool<T> : Pool<T>
    {
        Action<T> mResetMethod;
        public SimpleObjectPool(Func<T> factoryMethod, Action<T> resetMethod=null, int initCount=0)
        {
            mFactory = new CustomObjectFactory<T>(factoryMethod);
            mResetMethod = resetMethod;
            for (int i = 0; i < initCount; i++)
            {
                mCachedStack.Push(mFactory.Create());
            }
        }

        public override bool Recycle(T obj)
        {
            mResetMethod?.Invoke(obj);
            mCachedStack.Push(obj);
            return true;
        }
    }
}
