// Stand-in for the Unity player loop: the frame loop the host and the tests drive, the lifecycle messages,
// the canvas rebuild, end-of-frame destruction and scene loads, and the serialized-field copy behind Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> _destroyQueue = new List<KeyValuePair<Object, double>>();
        private static readonly List<Object> _deferred = new List<Object>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static int _deferDepth;
        private static int _assetDepth;

        internal static bool CreatingAssets => _assetDepth > 0;

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, end of frame, destruction, scene loads.</summary>
        public static void RunFrame()
        {
            Time.Advance();
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = _behaviours.Where(b => !b._started && b._awoken && b.isActiveAndEnabled).ToList();
                if (pending.Count == 0)
                {
                    break;
                }
                foreach (var b in pending)
                {
                    if (!b._started && !b._destroyed && b.isActiveAndEnabled)
                    {
                        b._started = true;
                        var result = Send(b, "Start");
                        if (result is IEnumerator routine)
                        {
                            b.StartCoroutine(routine);
                        }
                    }
                }
            }
            // RunFrame sends no FixedUpdate; Unity calls FixedUpdate on its fixed timestep ahead
            // of Update.
            RunMessage("Update");
            ResumeCoroutines(false);
            RunMessage("LateUpdate");
            UI.CanvasUpdateRegistry.PerformUpdate();
            ResumeCoroutines(true);
            // Queued destroys run only after the end-of-frame coroutines, so those coroutines
            // still find objects passed to Destroy this frame; Unity destroys them before
            // rendering, ahead of WaitForEndOfFrame.
            ProcessDestroyQueue();
            SceneManager.ProcessPendingLoad();
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        /// <summary>Builds asset objects (prefabs): they live outside every scene and get no lifecycle.</summary>
        public static GameObject CreatePrefab(string name)
        {
            _assetDepth++;
            try
            {
                return new GameObject(name);
            }
            finally
            {
                _assetDepth--;
            }
        }

        /// <summary>Runs a build with Awake and OnEnable held back until it ends, as a scene load does.</summary>
        public static void Build(Action build)
        {
            _deferDepth++;
            try
            {
                build();
            }
            finally
            {
                _deferDepth--;
            }
            if (_deferDepth == 0)
            {
                var list = _deferred.ToList();
                _deferred.Clear();
                foreach (var o in list)
                {
                    if (o is MonoBehaviour b)
                    {
                        if (!b._destroyed && b.gameObject.activeInHierarchy)
                        {
                            Wake(b);
                        }
                    }
                    else if (o is ScriptableObject so)
                    {
                        WakeAsset(so);
                    }
                }
            }
        }

        /// <summary>Destroys every object, stops every coroutine and resets time and the scene registry's state.</summary>
        public static void Reset()
        {
            foreach (var go in Roots.ToList())
            {
                DestroyImmediate(go);
            }
            Roots.Clear();
            _behaviours.Clear();
            _destroyQueue.Clear();
            _deferred.Clear();
            Coroutine.Running.Clear();
            SceneManager.Reset();
            Time.Reset();
        }

        internal static IEnumerable<GameObject> AllSceneObjects(bool includeInactive)
        {
            return Roots.ToList().SelectMany(r => r.Descendants(includeInactive));
        }

        internal static void Added(Object o)
        {
            if (o is MonoBehaviour b)
            {
                _behaviours.Add(b);
                if (b.gameObject.activeInHierarchy)
                {
                    if (_deferDepth > 0)
                    {
                        _deferred.Add(b);
                    }
                    else
                    {
                        Wake(b);
                    }
                }
            }
            else if (o is ScriptableObject so)
            {
                if (_deferDepth > 0)
                {
                    _deferred.Add(so);
                }
                else
                {
                    WakeAsset(so);
                }
            }
        }

        private static void WakeAsset(ScriptableObject so)
        {
            if (so._awoken)
            {
                return;
            }
            so._awoken = true;
            Send(so, "Awake");
            Send(so, "OnEnable");
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                Send(b, "Awake");
            }
            if (b._enabled && !b._onEnableCalled && !b._destroyed && b.gameObject.activeInHierarchy)
            {
                b._onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Activate(GameObject go)
        {
            foreach (var c in go._components.ToList())
            {
                if (c is MonoBehaviour b && !b._destroyed)
                {
                    if (!b._awoken && _deferDepth > 0)
                    {
                        if (!_deferred.Contains(b))
                        {
                            _deferred.Add(b);
                        }
                        continue;
                    }
                    if (go.activeInHierarchy)
                    {
                        Wake(b);
                    }
                }
            }
            foreach (var child in go.transform._children.ToList())
            {
                if (child.gameObject._activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go._components.ToList())
            {
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    Coroutine.StopAll(b);
                }
            }
            foreach (var child in go.transform._children.ToList())
            {
                if (child.gameObject._activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        private static void Disable(MonoBehaviour b)
        {
            if (b._onEnableCalled)
            {
                b._onEnableCalled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (!(behaviour is MonoBehaviour b) || !b._awoken || b._destroyed || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (b._enabled)
            {
                Wake(b);
            }
            else
            {
                Disable(b);
            }
        }

        private static void RunMessage(string message)
        {
            foreach (var b in _behaviours.ToList())
            {
                if (b._started && !b._destroyed && b.isActiveAndEnabled)
                {
                    Send(b, message);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in Coroutine.Running.ToList())
            {
                if (c.Owner._destroyed)
                {
                    c.Stop();
                }
                else if (c.Ready(endOfFrame))
                {
                    c.Step();
                }
            }
        }

        internal static object Send(Object target, string message)
        {
            var type = target.GetType();
            if (!_messages.TryGetValue(type, out var methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                _messages[type] = methods;
            }
            if (!methods.TryGetValue(message, out var method))
            {
                for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        break;
                    }
                }
                methods[message] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            _destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time._time + delay));
        }

        private static void ProcessDestroyQueue()
        {
            var due = _destroyQueue.Where(p => p.Value <= Time._time + 1e-6).ToList();
            foreach (var p in due)
            {
                _destroyQueue.Remove(p);
                DestroyImmediate(p.Key);
            }
        }

        internal static void DestroyImmediate(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                foreach (var child in go.transform._children.ToList())
                {
                    DestroyImmediate(child.gameObject);
                }
                foreach (var c in go._components.ToList())
                {
                    DestroyComponent(c);
                }
                var parent = go.transform._parent;
                if (parent != null)
                {
                    parent._children.Remove(go.transform);
                }
                Roots.Remove(go);
                go._destroyed = true;
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses, logs
                // an error and leaves the Transform and its object in place.
                DestroyImmediate(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject._components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject)
                {
                    Send(obj, "OnDisable");
                    Send(obj, "OnDestroy");
                }
                obj._destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                Disable(b);
                Coroutine.StopAll(b);
                if (b._awoken)
                {
                    Send(b, "OnDestroy");
                }
                _behaviours.Remove(b);
            }
            c._destroyed = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> placement)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                var soMap = new Dictionary<Object, Object> { { so, copy } };
                CopyFields(so, copy, soMap);
                copy.name = so.name + "(Clone)";
                Added(copy);
                return copy;
            }
            var sourceGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            _assetDepth++;
            GameObject clone;
            try
            {
                clone = CloneHierarchy(sourceGo, map, pairs);
            }
            finally
            {
                _assetDepth--;
            }
            foreach (var p in pairs)
            {
                CopyFields(p.Key, p.Value, map);
            }
            clone.name = sourceGo.name + "(Clone)";
            var t = clone.transform;
            t.localPosition = sourceGo.transform.position;
            t.localRotation = sourceGo.transform.rotation;
            t.localScale = sourceGo.transform.localScale;
            clone._isAsset = false;
            foreach (var go in clone.Descendants(true))
            {
                go._isAsset = false;
            }
            if (parent != null)
            {
                parent._children.Add(t);
                t._parent = parent;
                if (!worldSpace)
                {
                    t.localPosition = sourceGo.transform.localPosition;
                    t.localRotation = sourceGo.transform.localRotation;
                }
                else if (placement == null)
                {
                    t.position = sourceGo.transform.position;
                    t.rotation = sourceGo.transform.rotation;
                }
            }
            else
            {
                Roots.Add(clone);
            }
            if (placement != null)
            {
                t.position = placement.Item1;
                t.rotation = placement.Item2;
            }
            foreach (var p in pairs)
            {
                if (p.Value is MonoBehaviour b)
                {
                    _behaviours.Add(b);
                }
            }
            if (clone.activeInHierarchy)
            {
                Activate(clone);
            }
            return map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name);
            go._activeSelf = source._activeSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            foreach (var c in source._components)
            {
                Component copy;
                if (c is Transform st)
                {
                    copy = go.AddComponent(st.GetType());
                    var ct = (Transform)copy;
                    ct.localPosition = st.localPosition;
                    ct.localRotation = st.localRotation;
                    ct.localScale = st.localScale;
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy._gameObject = go;
                    go._components.Add(copy);
                    if (c is Behaviour sb)
                    {
                        ((Behaviour)copy)._enabled = sb._enabled;
                    }
                }
                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }
            foreach (var child in source.transform._children)
            {
                var childCopy = CloneHierarchy(child.gameObject, map, pairs);
                childCopy.transform._parent = go.transform;
                go.transform._children.Add(childCopy.transform);
            }
            return go;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CloneValue(f.GetValue(source), map, 0));
            }
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        yield return f;
                    }
                }
            }
        }

        private static bool IsSerializableClass(Type type)
        {
            return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && !typeof(Object).IsAssignableFrom(type)
                && !type.IsAbstract && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(type);
        }

        private static bool IsListType(Type type) => type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);

        private static object CloneValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out var mapped) ? mapped : value;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || depth > 10)
            {
                return value;
            }
            if (type.IsArray)
            {
                var array = (Array)value;
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (IsListType(type))
            {
                var list = (IList)value;
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list)
                {
                    copy.Add(CloneValue(item, map, depth + 1));
                }
                return copy;
            }
            if (type.IsValueType || IsSerializableClass(type))
            {
                var copy = type.IsValueType ? System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(value) : NewSerializable(type);
                foreach (var f in SerializedFields(type))
                {
                    f.SetValue(copy, CloneValue(f.GetValue(value), map, depth + 1));
                }
                return copy;
            }
            // A public or [SerializeField] field holding a class without [Serializable] ends here,
            // so the clone shares the original's instance; Unity does not serialize such a field,
            // so its clone keeps the value its own construction gave.
            return value;
        }

        private static object NewSerializable(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(type);
        }

        /// <summary>Gives null serialized arrays, lists, strings and [Serializable] classes a value, as Unity's loader does.</summary>
        internal static void FillSerialized(object target)
        {
            Fill(target, 0);
        }

        /// <summary>
        /// Elements of arrays and lists and the fields of [Serializable] structs are never visited,
        /// so nulls inside them stay null here, while Unity's loader gives those values too.
        /// </summary>
        private static void Fill(object target, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            foreach (var f in SerializedFields(target.GetType()))
            {
                var type = f.FieldType;
                var value = f.GetValue(target);
                if (value == null)
                {
                    if (type == typeof(string))
                    {
                        value = "";
                    }
                    else if (type.IsArray && type.GetArrayRank() == 1)
                    {
                        value = Array.CreateInstance(type.GetElementType(), 0);
                    }
                    else if (IsListType(type))
                    {
                        value = Activator.CreateInstance(type);
                    }
                    else if (IsSerializableClass(type) && !type.ContainsGenericParameters)
                    {
                        value = NewSerializable(type);
                        Fill(value, depth + 1);
                    }
                    if (value != null)
                    {
                        f.SetValue(target, value);
                    }
                }
                else if (IsSerializableClass(type) && !type.IsValueType)
                {
                    Fill(value, depth + 1);
                }
            }
        }
    }
}
