// Stand-in for Rewired's Unity UI input module (Rewired.Integration.UnityUI.RewiredStandaloneInputModule):
// a press of the UIHorizontal action by any player moves the EventSystem's selection to the selected
// Selectable's left or right neighbour, as a move event does through Selectable.OnMove.
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rewired.Integration.UnityUI
{
    public class RewiredStandaloneInputModule : UIBehaviour
    {
        private const string Horizontal = "UIHorizontal";

        void Update()
        {
            var selected = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
            var from = selected == null ? null : selected.GetComponent<Selectable>();
            if (from == null || !from.IsActive())
            {
                return;
            }
            foreach (var player in ReInput.players.GetPlayers())
            {
                var to = player.GetButtonDown(Horizontal) ? from.FindSelectableOnRight()
                    : player.GetNegativeButtonDown(Horizontal) ? from.FindSelectableOnLeft() : null;
                if (to != null && to.IsActive())
                {
                    to.Select();
                    return;
                }
            }
        }
    }
}
