using UnityEngine;

namespace Fenlemex
{
    public abstract class GenericNestedPrefab<T> : NestedPrefab where T: Behaviour
    {
        [SerializeField]
        protected T _item;

        /// <summary>
        /// GENERIC TYPE T item from a prefab instantiated from this class
        /// </summary>
        public T Item
        {
            get
            {
                return _item;
            }

            protected set
            {
                _item = value;
            }
        }

        protected virtual void PostProcess(T item){}

        public override void Expand()
        {
            base.Expand();

            // A serialized reference wins; otherwise T must sit on the instance root to be found.
            // With neither, as when no prefab is set, there is nothing to process.
            if (_item == null)
            {
                if (Instance == null)
                {
                    return;
                }
                _item = Instance.GetComponent<T>();
            }

            PostProcess(_item);
        }

        public override void Collapse()
        {
            base.Collapse();
            // Cleared so the next Expand finds T on the new instance.
            _item = null;
        }
    }
}
