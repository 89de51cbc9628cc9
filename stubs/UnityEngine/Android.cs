// Stand-in for the Unity engine's bridge to Java on Android (AndroidJavaClass, AndroidJavaObject): there is no
// Java here, so calls do nothing and return the type's default value (a Java object field: an object like this one).
using System;

namespace UnityEngine
{
    /// <summary>
    /// A Java object; calls do nothing.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public void Call(string methodName, params object[] args)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            // A Java object field (UnityPlayer.currentActivity) is an object whose calls do nothing.
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(fieldName);
            return default(T);
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A Java class; static calls do nothing.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
