/*
 * Maps input actions, action categories, per-controller layouts and players to integer ids.
 * Attributes tie each action constant to a category name and a friendly name, and each player
 * constant to a friendly name. The ids are not sequential and are not listed in numeric order, so
 * code should refer to them through these constants and never assume their order.
 */
using System;

namespace RewiredConsts
{
    /// <summary>
    /// Inside this namespace the simple name Action binds to this class, which hides System.Action
    /// from the using directive above.
    /// </summary>
    public static class Action
    {
        /// <summary>
        /// ActionA is 0, the same as an int's default, so an action id that is never assigned reads
        /// as ActionA.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "ActionA")]
        public const int ActionA = 0;
        /// <summary>
        /// The face-button ids do not follow letter order: A is 0, Y is 14, X is 15 and B is 16.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "ActionY")]
        public const int ActionY = 14;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "ActionB")]
        public const int ActionB = 16;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "ActionX")]
        public const int ActionX = 15;
        /// <summary>
        /// MovementX and MovementY take ids 1 and 2, next to ActionA's 0.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "MovementX")]
        public const int MovementX = 1;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "MovementY")]
        public const int MovementY = 2;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Start")]
        public const int Start = 9;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Restart")]
        public const int Restart = 11;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "ForceRestart")]
        public const int ForceRestart = 21;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Select")]
        public const int Select = 22;
        /// <summary>
        /// From here some constant names differ from their friendly names: Defend is DefenceMode
        /// and Ulti is Ultimate.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "DefenceMode")]
        public const int Defend = 23;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "LeavePossessable")]
        public const int LeavePossessable = 30;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "StartProfiling")]
        public const int StartProfiling = 31;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "StopProfiling")]
        public const int StopProfiling = 32;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Pause")]
        public const int Pause = 46;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Ultimate")]
        public const int Ulti = 49;
        /// <summary>
        /// The four DPad constants carry the friendly names Emote1 to Emote4 and take ids 52 to 55
        /// in the order down, up, left, right.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Emote1")]
        public const int DPadDown = 52;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Emote2")]
        public const int DPadUp = 53;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Emote3")]
        public const int DPadLeft = 54;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "Emote4")]
        public const int DPadRight = 55;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "EnterMap")]
        public const int EnterMap = 56;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "SelectClan")]
        public const int SelectClan = 57;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Default", friendlyName = "ClanPanel")]
        public const int ClanPanel = 58;
        /// <summary>
        /// The Runes category uses ids from 36 to 43 with gaps; RuneModeRight is 43, while Ready
        /// and Interact are 40 and 41.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Runes", friendlyName = "MoveX")]
        public const int MoveX = 36;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Runes", friendlyName = "MoveY")]
        public const int MoveY = 37;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Runes", friendlyName = "RuneModeLeft")]
        public const int RuneModeLeft = 39;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Runes", friendlyName = "RuneModeRight")]
        public const int RuneModeRight = 43;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Runes", friendlyName = "Ready")]
        public const int Ready = 40;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "Runes", friendlyName = "Interact")]
        public const int Interact = 41;
        /// <summary>
        /// UI ids 26 to 29 form a block but are declared out of order, and DeleteSlot, at 51, also
        /// belongs to the UI category.
        /// </summary>
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UI", friendlyName = "UICancel")]
        public const int UICancel = 29;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UI", friendlyName = "UIHorizontal")]
        public const int UIHorizontal = 26;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UI", friendlyName = "UIVertical")]
        public const int UIVertical = 27;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UI", friendlyName = "UISubmit")]
        public const int UISubmit = 28;
        [Rewired.Dev.ActionIdFieldInfo(categoryName = "UI", friendlyName = "DeleteSlot")]
        public const int DeleteSlot = 51;
    }

    /// <summary>
    /// Category ids skip 1 and 4 and are integers, separate from the categoryName strings on the
    /// action attributes.
    /// </summary>
    public static class Category
    {
        public const int Default = 0;
        public const int Menu = 2;
        public const int Gameplay = 3;
        public const int RuneBoard = 5;
        public const int MainUI = 6;
    }

    /// <summary>
    /// Each controller type numbers its own layouts from 0, so the same id names a different layout
    /// under each type.
    /// </summary>
    public static class Layout
    {
        public static class CustomController
        {
            public const int Default = 0;
        }

        public static class Joystick
        {
            public const int Default = 0;
        }

        public static class Keyboard
        {
            public const int Default = 0;
            /// <summary>
            /// Keyboard is the only type with extra layouts: SecondPlayer at 1 and Empty at 2.
            /// </summary>
            public const int SecondPlayer = 1;
            public const int Empty = 2;
        }

        public static class Mouse
        {
            public const int Default = 0;
        }
    }

    /// <summary>
    /// Inside this class the simple name System resolves to the constant below, so code here needs
    /// global:: to reach the System namespace.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// The System player's id of 9999999 lies far outside the 0 to 5 range used by the other
        /// players.
        /// </summary>
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "System")]
        public const int System = 9999999;
        /// <summary>
        /// Keyboard players take ids 0 and 1 and gamepads take 2 to 5, so Gamepad n has id n + 1;
        /// for example, Gamepad3 is 4.
        /// </summary>
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Keyboard1")]
        public const int Keyboard1 = 0;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Keyboard2")]
        public const int Keyboard2 = 1;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Gamepad1")]
        public const int Gamepad1 = 2;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Gamepad2")]
        public const int Gamepad2 = 3;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Gamepad3")]
        public const int Gamepad3 = 4;
        [Rewired.Dev.PlayerIdFieldInfo(friendlyName = "Gamepad4")]
        public const int Gamepad4 = 5;
    }
}
