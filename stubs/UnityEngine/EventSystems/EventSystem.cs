// Stand-in for UnityEngine.EventSystems: UIBehaviour, the EventSystem's selection (a newly selected object
// gets OnSelect) and the EventTrigger that relays it to a UnityEvent.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        protected override void OnEnable()
        {
            // Here the last EventSystem enabled becomes current, while in Unity the first enabled
            // one stays current.
            current = this;
        }

        protected override void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject)
            {
                return;
            }
            // Unlike Unity, the old selection gets no OnDeselect, and OnSelect reaches every
            // ISelectHandler, even on disabled components.
            currentSelectedGameObject = selected;
            if (selected != null)
            {
                foreach (var handler in selected.GetComponents<ISelectHandler>())
                {
                    handler.OnSelect(new BaseEventData(this));
                }
            }
        }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The EventSystem argument is dropped, while Unity's BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public enum EventTriggerType
    {
        Select = 9
    }

    public class EventTrigger : MonoBehaviour, ISelectHandler
    {
        [System.Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        [System.Serializable]
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnSelect(BaseEventData eventData)
        {
            foreach (var entry in triggers)
            {
                if (entry.eventID == EventTriggerType.Select)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}
