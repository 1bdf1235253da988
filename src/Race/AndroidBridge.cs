/*
 * Wraps static calls on one Java class, named by each subclass's javaClassName override. Each call
 * opens an AndroidJavaClass and disposes it on return, so no Java reference is kept between calls.
 */
using UnityEngine;

namespace Race
{
    public class AndroidBridge
    {
        protected virtual string javaClassName
        {
            get { return string.Empty; }
        }

        protected void callStatic(string methodName, params object[] args)
        {
            using (AndroidJavaClass cls = new AndroidJavaClass(javaClassName))
            {
                cls.CallStatic(methodName, args);
            }
        }

        protected T callStatic<T>(string methodName, params object[] args)
        {
            using (AndroidJavaClass cls = new AndroidJavaClass(javaClassName))
            {
                return cls.CallStatic<T>(methodName, args);
            }
        }

        /// <summary>
        /// A call with only a method name binds here, because C# prefers a match that needs no
        /// params array.
        /// </summary>
        protected T callStatic<T>(string methodName)
        {
            using (AndroidJavaClass cls = new AndroidJavaClass(javaClassName))
            {
                return cls.CallStatic<T>(methodName);
            }
        }
    }
}
