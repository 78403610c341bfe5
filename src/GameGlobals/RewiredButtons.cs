/*
 * Names the Rewired action ids the map's input uses, so a member cast to int is the matching
 * Rewired action id.
 */
namespace GameGlobals
{
    /// <summary>
    /// The map's buttons, as Rewired action ids (RewiredConsts.Action).
    /// </summary>
    public enum RewiredButtons
    {
        MoveSideways = RewiredConsts.Action.MovementX,
        MoveForward = RewiredConsts.Action.MovementY,
        FireAttack = RewiredConsts.Action.ActionA,
        Back = RewiredConsts.Action.ActionB,
        Start = RewiredConsts.Action.Start,
        Select = RewiredConsts.Action.Select,
        /// <summary>
        /// Clicking the stick shares ClanPanel's id; stick left and right share the d-pad's ids.
        /// </summary>
        LeftStickClick = RewiredConsts.Action.ClanPanel,
        LeftStickLeft = RewiredConsts.Action.DPadLeft,
        LeftStickRight = RewiredConsts.Action.DPadRight
    }
}
