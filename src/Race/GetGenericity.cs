/*
 * Returns default(T) for value types, and for classes a new instance from the parameterless
 * constructor.
 */
using System;

namespace Race
{
    public class GetGenericity<T> where T : new()
    {
        public static T get()
        {
            T t = default(T) != null ? default(T) : Activator.CreateInstance<T>();
            return t;
        }
    }
}
