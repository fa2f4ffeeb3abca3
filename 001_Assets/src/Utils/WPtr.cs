/*
 * A weak reference with a typed Obj getter that casts Target to T. After the target is collected,
 * Target is null. Cast makes a new weak reference to the same object, typed as a subtype.
 */
using System;
namespace Utils
{
	public class WPtr<T>  : WeakReference
	{
		public WPtr(T obj)  : base(obj)
		{
		}

		public T Obj {
            get
            {
                return (T)this.Target;
            }
        }
        public WPtr<NT> Cast<NT>() where NT : T
        {
            return new WPtr<NT>((NT)Obj);
        }
	}
}
