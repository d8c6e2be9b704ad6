// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object, with the engine's null test.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId = 1;
        internal int _id = _nextId++;
        private string _name = "";
        internal bool _destroyed;

        // A component's name is its object's, as in the engine.
        public string name
        {
            get
            {
                Component component = this as Component;
                return component != null && (object)component._gameObject != null ? component._gameObject.name : _name;
            }
            set
            {
                Component component = this as Component;
                if (component != null && (object)component._gameObject != null)
                {
                    component._gameObject.name = value;
                }
                else
                {
                    _name = value;
                }
            }
        }

        internal Object ShallowCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy._id = _nextId++;
            return copy;
        }

        public override string ToString()
        {
            // This uses the object's own stored name, so a component prints an empty name here,
            // where Unity prints its game object's name.
            return _name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null)
            {
                return false;
            }
            return CompareBaseObjects(this, o);
        }

        public override int GetHashCode()
        {
            return _id;
        }

        private static bool CompareBaseObjects(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed;
            bool bNull = (object)b == null || b._destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return CompareBaseObjects(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !CompareBaseObjects(a, b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o._destroyed;
        }

        // Instantiate

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Clone(original, null, true, position, rotation);
        }

        // Destroy

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.Destroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if ((object)go != null)
            {
                go.transform.root.gameObject._keepOnLoad = true;
            }
        }

        // Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjects(type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.FindObjects(typeof(T)).Cast<T>().ToArray();
        }
    }
}
