/*
 * Implements IObjectFactory by calling the constructor's delegate on each Create, so each call
 * returns whatever that delegate produces.
 */
using System;

namespace ElbeMex
{
    public class CustomObjectFactory<T> : IObjectFactory<T>
    {

        protected Func<T> mFactoryMethod;

        public CustomObjectFactory(Func<T> creator)
        {
            mFactoryMethod = creator;
        }

        public T Create()
        {
            return mFactoryMethod.Invoke();
        }
    }
}
