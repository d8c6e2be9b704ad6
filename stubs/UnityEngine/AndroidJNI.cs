// Stand-in for the Unity engine: the bridge to Android's Java side. There is no Java side here: a Java class
// or object is a name that answers every call with nothing (null, 0, false) and keeps the static fields set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AndroidJNI
    {
        public static int AttachCurrentThread()
        {
            return 0;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        private readonly Dictionary<string, object> _statics = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            object value;
            return _statics.TryGetValue(fieldName, out value) ? (T)value : default(T);
        }

        public void SetStatic<T>(string fieldName, T value)
        {
            _statics[fieldName] = value;
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
