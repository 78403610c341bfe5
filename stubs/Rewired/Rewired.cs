// Stand-in for Rewired: the players the host configures, each with a keyboard controller, whose buttons are
// pressed by the host's input for one frame. Actions are found by id, or by name from the
// [Rewired.Dev.ActionIdFieldInfo] attributes on RewiredConsts.Action (friendly name or constant name).
// Joysticks plugged in with ReInput.Connect/Disconnect raise the controller events and vibrate for their duration.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }

    public class ControllerStatusChangedEventArgs : EventArgs
    {
        public ControllerStatusChangedEventArgs(string name, int controllerId, ControllerType controllerType)
        {
            this.name = name;
            this.controllerId = controllerId;
            this.controllerType = controllerType;
        }

        public string name { get; }
        public int controllerId { get; }
        public ControllerType controllerType { get; }
    }

    public class Controller
    {
        public Controller(int id, ControllerType type, string name)
        {
            this.id = id;
            this.type = type;
            this.name = name;
        }

        public int id { get; }
        public ControllerType type { get; }
        public string name { get; }
    }

    public class Keyboard : Controller
    {
        public Keyboard(int id) : base(id, ControllerType.Keyboard, "Keyboard")
        {
        }
    }

    public class AxisCalibration
    {
        public float deadZone;
    }

    public class CalibrationMap
    {
        /// <summary>
        /// Every joystick gets exactly two axes, whatever it has, so GetAxis(2) or higher throws,
        /// unlike Rewired, where the map has one entry for each axis of the controller.
        /// </summary>
        private readonly List<AxisCalibration> _axes = new List<AxisCalibration> { new AxisCalibration(), new AxisCalibration() };

        public AxisCalibration GetAxis(int index) => _axes[index];
    }

    public class Joystick : Controller
    {
        private readonly float[] _motors;
        private readonly float[] _motorsUntil;
        private readonly object _extension;

        /// <summary>A pad with the given vibration motors; extension is its controller extension (a DualShock4Extension), if any.</summary>
        public Joystick(int id, string name, int motorCount, object extension = null) : base(id, ControllerType.Joystick, name)
        {
            _motors = new float[motorCount];
            _motorsUntil = new float[motorCount];
            _extension = extension;
        }

        public bool supportsVibration => _motors.Length > 0;
        public int vibrationMotorCount => _motors.Length;
        public CalibrationMap calibrationMap { get; } = new CalibrationMap();

        /// <summary>The motor's level while its duration runs (unscaled time; a duration of 0 runs until changed).</summary>
        public float GetVibration(int motorIndex) => Time.unscaledTime < _motorsUntil[motorIndex] ? _motors[motorIndex] : 0f;

        public void SetVibration(int motorIndex, float motorLevel, float duration, bool stopOtherMotors)
        {
            if (stopOtherMotors)
            {
                Array.Clear(_motorsUntil, 0, _motorsUntil.Length);
            }
            _motors[motorIndex] = motorLevel;
            _motorsUntil[motorIndex] = duration > 0 ? Time.unscaledTime + duration : float.MaxValue;
        }

        public T GetExtension<T>() where T : class => _extension as T;
    }

    public class Player
    {
        private readonly Dictionary<int, bool> _pressed = new Dictionary<int, bool>();
        private int _pressedFrame = -1;

        internal Player(int id, string name)
        {
            this.id = id;
            this.name = name;
            // Each player gets a keyboard of its own whose id is the player's id, so
            // ReInput.controllers.Controllers lists one keyboard per player and no mouse, unlike
            // Rewired, which has a single shared keyboard.
            controllers = new ControllerHelper(new Keyboard(id));
        }

        public int id { get; }
        public string name { get; }
        public ControllerHelper controllers { get; }

        internal void Press(int actionId, bool negative, int frame)
        {
            if (_pressedFrame != frame)
            {
                _pressed.Clear();
                _pressedFrame = frame;
            }
            _pressed[actionId] = negative;
        }

        private bool Down(int actionId, bool negative)
        {
            return _pressedFrame == Time.frameCount && _pressed.TryGetValue(actionId, out var n) && n == negative;
        }

        /// <summary>
        /// Returns true only on the frame of a press, the same as GetAnyButtonDown, unlike Rewired,
        /// where GetAnyButton stays true for as long as a button is held.
        /// </summary>
        public bool GetAnyButton() => GetAnyButtonDown();
        /// <summary>
        /// Is true only on the frame of a negative press, unlike Rewired, where it stays true for
        /// as long as a negative button is held.
        /// </summary>
        public bool GetAnyNegativeButton() => _pressedFrame == Time.frameCount && _pressed.ContainsValue(true);
        public bool GetAnyButtonDown() => _pressedFrame == Time.frameCount && _pressed.ContainsValue(false);
        public bool GetButtonDown(int actionId) => Down(actionId, false);
        public bool GetButtonDown(string actionName) => Down(ReInput.ActionId(actionName), false);
        public bool GetNegativeButtonDown(int actionId) => Down(actionId, true);
        public bool GetNegativeButtonDown(string actionName) => Down(ReInput.ActionId(actionName), true);

        public class ControllerHelper
        {
            internal readonly Controller _keyboard;
            internal Controller _lastActive;

            internal ControllerHelper(Controller keyboard)
            {
                _keyboard = _lastActive = keyboard;
                maps = new MapHelper();
            }

            public int joystickCount => Joysticks.Count;
            public IList<Joystick> Joysticks { get; } = new List<Joystick>();
            public MapHelper maps { get; }

            public Controller GetLastActiveController() => _lastActive;

            public class MapHelper
            {
                private readonly HashSet<string> _enabled = new HashSet<string>();

                /// <summary>
                /// Only records the category name in a set that nothing reads, so a player's
                /// presses still arrive while its maps are disabled, unlike Rewired, where disabled
                /// maps give no input.
                /// </summary>
                public void SetMapsEnabled(bool state, string categoryName)
                {
                    if (state)
                    {
                        _enabled.Add(categoryName);
                    }
                    else
                    {
                        _enabled.Remove(categoryName);
                    }
                }
            }
        }
    }

    public static class ReInput
    {
        private static readonly List<Player> _players = new List<Player>();
        private static Dictionary<string, int> _actions;
        private static int _playerCount = 1;

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();

        /// <summary>Sets how many players there are (the host's --players).</summary>
        public static void Configure(int playerCount)
        {
            _playerCount = Math.Max(1, playerCount);
            _players.Clear();
        }

        /// <summary>The player presses the action (id or name) during the next frame.</summary>
        public static void Press(int playerId, string action, bool negative)
        {
            int id = int.TryParse(action, out var n) ? n : ActionId(action);
            players.GetPlayer(playerId).Press(id, negative, Time.frameCount + 1);
        }

        internal static int ActionId(string name)
        {
            if (_actions == null)
            {
                _actions = new Dictionary<string, int>();
                var type = typeof(ReInput).Assembly.GetType("RewiredConsts.Action");
                foreach (var f in type?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0])
                {
                    var info = f.GetCustomAttribute<Dev.ActionIdFieldInfo>();
                    if (info == null)
                    {
                        continue;
                    }
                    int id = (int)f.GetRawConstantValue();
                    _actions[f.Name] = id;
                    _actions[info.friendlyName] = id;
                }
            }
            if (!_actions.TryGetValue(name, out var actionId))
            {
                throw new ArgumentException("Unknown Rewired action: " + name);
            }
            return actionId;
        }

        /// <summary>A joystick is plugged in and given to the player, whose last active controller it becomes.</summary>
        public static void Connect(Player player, Joystick joystick)
        {
            player.controllers.Joysticks.Add(joystick);
            player.controllers._lastActive = joystick;
            ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(joystick.name, joystick.id, joystick.type));
        }

        /// <summary>The joystick is unplugged: the pre-disconnect event, its removal, then the disconnect event.</summary>
        public static void Disconnect(Player player, Joystick joystick)
        {
            var args = new ControllerStatusChangedEventArgs(joystick.name, joystick.id, joystick.type);
            ControllerPreDisconnectEvent?.Invoke(args);
            player.controllers.Joysticks.Remove(joystick);
            if (player.controllers._lastActive == joystick)
            {
                player.controllers._lastActive = player.controllers._keyboard;
            }
            ControllerDisconnectedEvent?.Invoke(args);
        }

        private static void EnsurePlayers()
        {
            while (_players.Count < _playerCount)
            {
                _players.Add(new Player(_players.Count, "Player" + _players.Count));
            }
        }

        public class PlayerHelper
        {
            public int playerCount
            {
                get { EnsurePlayers(); return _players.Count; }
            }

            public Player GetPlayer(int playerId)
            {
                EnsurePlayers();
                return _players[playerId];
            }

            public IList<Player> GetPlayers()
            {
                EnsurePlayers();
                return _players.AsReadOnly();
            }
        }

        public class ControllerHelper
        {
            public IList<Controller> Controllers
            {
                get
                {
                    EnsurePlayers();
                    var all = _players.ConvertAll(p => p.controllers._keyboard);
                    _players.ForEach(p => all.AddRange(p.controllers.Joysticks));
                    return all;
                }
            }
        }
    }

    /// <summary>The input manager object the game's prefab holds; it outlives scene loads, as Rewired's does.</summary>
    public class InputManager : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}

namespace Rewired.ControllerExtensions
{
    public class DualShock4Extension
    {
        public Color lightColor { get; private set; }

        public void SetLightColor(Color color)
        {
            lightColor = color;
        }
    }
}

namespace Rewired.Dev
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfo : Attribute
    {
        public string categoryName;
        public string friendlyName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PlayerIdFieldInfo : Attribute
    {
        public string friendlyName;
    }
}
