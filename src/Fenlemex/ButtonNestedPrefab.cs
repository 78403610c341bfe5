/*
 * Relays clicks from the Button inside the nested prefab instance to this component's serialized
 * OnClick event, so scene wiring can target the wrapper rather than the spawned button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Fenlemex
{
    public class ButtonNestedPrefab : GenericNestedPrefab<Button>
    {
        [SerializeField] private Button.ButtonClickedEvent OnClick = new Button.ButtonClickedEvent();
        
        private UnityEngine.Events.UnityAction _handler;

        protected override void PostProcess(Button item)
        {
            base.PostProcess(item);
            
            // Removing the earlier handler first means a repeated Expand on the same Button does
            // not make one click fire OnClick twice.
            if (_handler != null)
            {
                item.onClick.RemoveListener(_handler);
            }

            _handler = new UnityEngine.Events.UnityAction(onEvent);
            item.onClick.AddListener(_handler);
        }

        private void onEvent()
        {
            OnClick.Invoke();
        }
    }
}
