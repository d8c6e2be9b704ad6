// Stand-in for the Unity engine: the player loop. It keeps the live objects, sends the messages that the
// engine sends (Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy), runs
// coroutines and Invoke calls, and destroys objects at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        private const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> _invokes = new List<InvokeCall>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> _timedDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static readonly List<Object> _assets = new List<Object>();
        internal static bool InFrame;
        internal static Action EndOfFrame;

        // Libraries that run inside the player loop (tweens) hook in here: called after Update with the
        // scaled and the unscaled delta time, and told when the host starts afresh.
        internal static event Action<float, float> LibraryUpdate;
        internal static event Action LibraryReset;

        private class InvokeCall
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Time;
            public float Repeat;
        }

        // A fresh start: the objects of the run before are gone. They are destroyed with their messages first,
        // as when the application ends, so that they let go of static events; whatever is left is then gone without.
        internal static void Reset()
        {
            for (int pass = 0; pass < 3; pass++)
            {
                GameObject[] left = GameObjects().Where(g => (object)g.transform._parent == null).ToArray();
                if (left.Length == 0)
                {
                    break;
                }
                foreach (GameObject go in left)
                {
                    DestroyNow(go);
                }
            }
            foreach (GameObject go in _objects)
            {
                go._destroyed = true;
                foreach (Component c in go._components)
                {
                    c._destroyed = true;
                }
            }
            _objects.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            _toDestroy.Clear();
            _timedDestroy.Clear();
            InFrame = false;
            EndOfFrame = null;
            _assets.Clear();
            if (LibraryReset != null)
            {
                LibraryReset();
            }
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static void Unregister(GameObject go)
        {
            _objects.Remove(go);
        }

        // Objects that live outside any GameObject (materials), for Resources.FindObjectsOfTypeAll.
        internal static void RegisterAsset(Object asset)
        {
            _assets.Add(asset);
        }

        // Every object loaded: GameObjects, active or not, their components, and the other assets.
        internal static IEnumerable<Object> AllObjects()
        {
            foreach (GameObject go in _objects.Where(g => !g._destroyed).ToArray())
            {
                yield return go;
                foreach (Component c in go._components.Where(c => !c._destroyed))
                {
                    yield return c;
                }
            }
            foreach (Object asset in _assets.Where(a => !a._destroyed))
            {
                yield return asset;
            }
        }

        internal static IEnumerable<GameObject> GameObjects()
        {
            return _objects.Where(g => !g._destroyed && !g._isAsset).ToArray();
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in GameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    yield return go;
                }
                foreach (Component c in go._components.ToArray())
                {
                    if (!c._destroyed && type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c)._enabled || !(c is MonoBehaviour)))
                    {
                        yield return c;
                    }
                }
            }
        }

        // Messages

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.FullName + ":" + name + ":" + argCount;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(AnyInstance).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                if (found != null)
                {
                    break;
                }
            }
            _methods[key] = found;
            return found;
        }

        internal static bool HasMessage(Component c, string name)
        {
            return FindMethod(c.GetType(), name, 0) != null;
        }

        // Calls a message by name, as the engine does; an exception goes to the log and the caller goes on.
        internal static object Send(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args.Length);
            if (m == null && args.Length == 1)
            {
                m = FindMethod(c.GetType(), name, 0);
                args = new object[0];
            }
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static bool SendMessage(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name, 1) ?? FindMethod(c.GetType(), name, 0);
            if (m == null)
            {
                return false;
            }
            Send(c, name, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
            return true;
        }

        internal static object CallByName(MonoBehaviour c, string name, object value)
        {
            MethodInfo m = (value == null ? FindMethod(c.GetType(), name, 0) : null) ?? FindMethod(c.GetType(), name, 1);
            if (m == null)
            {
                Debug.LogError("Method " + name + " not found on " + c.GetType().Name);
                return null;
            }
            return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { value } : new object[0]);
        }

        private static void Awake(Component c)
        {
            if (!(c is MonoBehaviour) || c._awoken || c._destroyed)
            {
                return;
            }
            c._awoken = true;
            Send(c, "Awake");
        }

        // A prefab asset's scripts get no messages: only its instances run.
        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour) || !c._gameObject.activeInHierarchy || c._gameObject._isAsset)
            {
                return;
            }
            Awake(c);
            if (((Behaviour)c)._enabled && !c._destroyed && c._gameObject.activeInHierarchy)
            {
                Send(c, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go._isAsset)
            {
                return;
            }
            foreach (Component c in go._components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || b._destroyed)
                {
                    continue;
                }
                if (active)
                {
                    Awake(b);
                    if (b._enabled && go.activeInHierarchy)
                    {
                        Send(b, "OnEnable");
                    }
                }
                else if (b._awoken)
                {
                    if (b._enabled)
                    {
                        Send(b, "OnDisable");
                    }
                    StopCoroutines(b, co => true);
                }
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                if (child._gameObject._activeSelf)
                {
                    ActiveChanged(child._gameObject, active);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour) || b._destroyed || !b._gameObject.activeInHierarchy)
            {
                return;
            }
            Awake(b);
            Send(b, b._enabled ? "OnEnable" : "OnDisable");
        }

        // Instantiate

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if ((object)source == null)
            {
                return original.ShallowCopy();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            GameObject copy = CloneHierarchy(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Value is Component && !(pair.Value is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if ((object)parent != null)
            {
                copy.transform.Attach(parent, worldStays);
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            if (copy.activeInHierarchy)
            {
                foreach (GameObject go in map.Values.OfType<GameObject>().ToArray())
                {
                    if (go.activeInHierarchy)
                    {
                        foreach (Component c in go._components.ToArray())
                        {
                            ComponentAdded(c);
                        }
                    }
                }
            }
            return map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go._activeSelf = source._activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc._gameObject = go;
                nc.name = go.name;
                if (c is Behaviour)
                {
                    ((Behaviour)nc)._enabled = ((Behaviour)c)._enabled;
                }
                go._components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform._children)
            {
                GameObject childCopy = CloneHierarchy(child._gameObject, map);
                childCopy.transform._parent = go.transform;
                go.transform._children.Add(childCopy.transform);
            }
            return go;
        }

        // Copies the fields that the engine serializes: public ones and those marked [SerializeField].
        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum || depth > 8)
            {
                return value;
            }
            Object uo = value as Object;
            if ((object)uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, depth + 1));
                }
                return list;
            }
            // Here every instance field that isn't readonly is copied, private and [NonSerialized]
            // ones too, whereas Unity's Instantiate carries over only the serialized fields of a
            // nested serializable class.
            if (!type.IsValueType && type.IsSerializable && !(value is Delegate) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(type);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!f.IsInitOnly)
                    {
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                }
                return copy;
            }
            return value;
        }

        private class ReferenceComparer : IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            public bool Equals(Object a, Object b)
            {
                return ReferenceEquals(a, b);
            }

            public int GetHashCode(Object o)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
            }
        }

        // Destroy

        internal static void Destroy(Object obj, float delay)
        {
            if ((object)obj == null || obj._destroyed)
            {
                return;
            }
            if (delay > 0f)
            {
                _timedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
            else if (!_toDestroy.Contains(obj))
            {
                _toDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj._destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                // As the engine does, the whole hierarchy is first disabled (parents first), while all
                // of it is still there, and then destroyed.
                List<GameObject> hierarchy = new List<GameObject>();
                CollectHierarchy(go, hierarchy);
                foreach (GameObject g in hierarchy)
                {
                    if (g.activeInHierarchy)
                    {
                        foreach (Component c in g._components.ToArray())
                        {
                            MonoBehaviour b = c as MonoBehaviour;
                            if (b != null && b._awoken && b._enabled && !b._destroyed)
                            {
                                Send(b, "OnDisable");
                            }
                        }
                    }
                }
                foreach (GameObject g in hierarchy)
                {
                    foreach (Component c in g._components.ToArray())
                    {
                        DestroyComponent(c, false);
                    }
                    g._destroyed = true;
                    g.transform._destroyed = true;
                    _objects.Remove(g);
                }
                if ((object)go.transform._parent != null)
                {
                    go.transform._parent._children.Remove(go.transform);
                }
                return;
            }
            Component component = obj as Component;
            if ((object)component != null && !(component is Transform))
            {
                DestroyComponent(component, component._gameObject.activeInHierarchy);
                component._gameObject._components.Remove(component);
                return;
            }
            obj._destroyed = true;
        }

        private static void CollectHierarchy(GameObject go, List<GameObject> hierarchy)
        {
            if (go._destroyed)
            {
                return;
            }
            hierarchy.Add(go);
            foreach (Transform child in go.transform._children.ToArray())
            {
                CollectHierarchy(child._gameObject, hierarchy);
            }
        }

        private static void DestroyComponent(Component c, bool active)
        {
            if (c._destroyed || c is Transform)
            {
                return;
            }
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b._awoken)
            {
                if (active && b._enabled)
                {
                    Send(b, "OnDisable");
                }
                Send(b, "OnDestroy");
                StopCoroutines(b, co => true);
                CancelInvoke(b, null);
            }
            c._destroyed = true;
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine, methodName);
            Step(co);
            if (!co.Done)
            {
                _coroutines.Add(co);
            }
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in _coroutines.Where(c => ReferenceEquals(c.Owner, owner) && which(c)).ToArray())
            {
                co.Done = true;
                _coroutines.Remove(co);
            }
        }

        private static void Step(Coroutine co)
        {
            co.Waiting = null;
            while (co.Stack.Count > 0)
            {
                IEnumerator top = co.Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.Done = true;
                    return;
                }
                if (co.Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator)
                {
                    co.Stack.Push((IEnumerator)current);
                    continue;
                }
                co.Waiting = current;
                co.Since = Time.time;
                return;
            }
            co.Done = true;
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.Waiting;
            if (w is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= co.Since + ((WaitForSeconds)w).m_Seconds;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).Done;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in _coroutines.ToArray())
            {
                if (co.Done || co.Owner._destroyed)
                {
                    _coroutines.Remove(co);
                    continue;
                }
                if (Ready(co, endOfFrame))
                {
                    Step(co);
                    if (co.Done)
                    {
                        _coroutines.Remove(co);
                    }
                }
            }
        }

        // Invoke

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _invokes.Add(new InvokeCall { Owner = owner, Method = method, Time = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            _invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));
        }

        private static void RunInvokes()
        {
            foreach (InvokeCall call in _invokes.ToArray())
            {
                if (call.Owner._destroyed)
                {
                    _invokes.Remove(call);
                    continue;
                }
                if (Time.time < call.Time || !_invokes.Contains(call))
                {
                    continue;
                }
                if (call.Repeat > 0f)
                {
                    call.Time += call.Repeat;
                }
                else
                {
                    _invokes.Remove(call);
                }
                // When the method isn't there, Send returns null and nothing is written, where
                // Unity logs an error for an Invoke that can't be called.
                Send(call.Owner, call.Method);
            }
        }

        // The frame

        private static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject go in GameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && b._enabled && !b._destroyed)
                    {
                        yield return b;
                    }
                }
            }
        }

        private static void SendAll(string message)
        {
            foreach (MonoBehaviour b in LiveBehaviours().ToArray())
            {
                if (b.isActiveAndEnabled && b._started && HasMessage(b, message))
                {
                    Send(b, message);
                }
            }
        }

        internal static void Frame(float deltaTime)
        {
            InFrame = true;
            Time.Advance(deltaTime);
            foreach (KeyValuePair<Object, float> due in _timedDestroy.Where(d => d.Value <= Time.time).ToArray())
            {
                _timedDestroy.Remove(due);
                Destroy(due.Key, 0f);
            }
            foreach (MonoBehaviour b in LiveBehaviours().ToArray())
            {
                if (!b._started && b.isActiveAndEnabled)
                {
                    b._started = true;
                    Send(b, "Start");
                }
            }
            // FixedUpdate goes exactly once a frame here, with no physics step after it, while
            // Unity calls it zero or more times a frame on its fixed timestep.
            SendAll("FixedUpdate");
            SendAll("Update");
            if (LibraryUpdate != null)
            {
                LibraryUpdate(Time.deltaTime, Time.unscaledDeltaTime);
            }
            RunInvokes();
            RunCoroutines(false);
            SendAll("LateUpdate");
            RunCoroutines(true);
            foreach (Object obj in _toDestroy.ToArray())
            {
                _toDestroy.Remove(obj);
                DestroyNow(obj);
            }
            InFrame = false;
            Action end = EndOfFrame;
            EndOfFrame = null;
            if (end != null)
            {
                end();
            }
        }

        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour b in LiveBehaviours().ToArray())
            {
                if (!b._destroyed)
                {
                    Send(b, message, args);
                }
            }
        }
    }
}
