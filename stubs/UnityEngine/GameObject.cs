// Stand-in for UnityEngine.GameObject: components, activation and the lifecycle it starts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;
        internal bool _dontDestroyOnLoad;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _isAsset = EngineLoop.CreatingAssets;
            var t = new Transform();
            t._gameObject = this;
            _components.Add(t);
            if (!_isAsset)
            {
                EngineLoop.Roots.Add(this);
            }
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        internal IEnumerable<Component> Components => _components;

        public Transform transform => (Transform)_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject._activeSelf || t.gameObject._destroyed)
                    {
                        return false;
                    }
                    if (t.parent == null && t.gameObject._isAsset)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// The tag is not checked against the defined tags, unlike Unity, which reports a tag that
        /// is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (value == _activeSelf)
            {
                return;
            }
            bool parentActive = transform.parent == null ? !_isAsset : transform.parent.gameObject.activeInHierarchy;
            _activeSelf = value;
            if (!parentActive)
            {
                return;
            }
            if (value)
            {
                EngineLoop.Activate(this);
            }
            else
            {
                EngineLoop.Deactivate(this);
            }
        }

        public T AddComponent<T>() => (T)(object)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform.GetType() == type ? transform : ReplaceTransform(type);
            }
            // RequireComponent and DisallowMultipleComponent are ignored here; Unity adds the
            // required components first and refuses a disallowed duplicate.
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            EngineLoop.FillSerialized(c);
            _components.Add(c);
            EngineLoop.Added(c);
            return c;
        }

        private Transform ReplaceTransform(Type type)
        {
            var old = transform;
            var t = (Transform)Activator.CreateInstance(type, true);
            t._gameObject = this;
            t.CopyFrom(old);
            _components[0] = t;
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (var c in _components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type) => _components.FirstOrDefault(type.IsInstanceOfType);

        public T[] GetComponents<T>() => _components.OfType<T>().ToArray();

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            results.AddRange(_components.OfType<T>());
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return Descendants(includeInactive).SelectMany(go => go._components).OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Descendants(includeInactive).SelectMany(go => go._components).OfType<T>().ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInChildren<T>(includeInactive));
        }

        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too, unlike Unity, whose GetComponentInParent without
            // includeInactive returns components only from active GameObjects.
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null && !(c is Object o && o == null))
                {
                    return c;
                }
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Descendants(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                yield break;
            }
            yield return this;
            foreach (var child in transform._children.ToList())
            {
                if (!includeInactive && !child.gameObject._activeSelf)
                {
                    continue;
                }
                foreach (var d in child.gameObject.Descendants(includeInactive))
                {
                    yield return d;
                }
            }
        }

        public static GameObject Find(string name)
        {
            // Only the whole name is matched, while Unity's Find also takes a path with '/'
            // between the names in the hierarchy.
            return EngineLoop.AllSceneObjects(false).FirstOrDefault(go => go.name == name);
        }
    }
}
