/*
 * Tracks up to four lobby players, each pairing a Rewired input player with a profile and a slot
 * id from 0 to 3, and passes controller changes on as events. The first manager to run Start
 * becomes the static Instance, survives scene loads and subscribes to Rewired's connect,
 * disconnect and pre-disconnect events, while later ones destroy their own GameObject. Adding a
 * player marks its profile as used in GameProfileManager, tints a DualShock 4 light, raises
 * PlayerJoined and sets stick dead zones. Removing a player re-enables its Menu maps, raises
 * PlayerDisconnected and releases the profile.
 */
using System.Collections.Generic;
using Rewired;
using UnityEngine;

// Represents a player in the lobby
public class LobbyPlayer
{
    public Player InputPlayer;
    public MideRel.PlayerProfile profile;

    public int Id;

    public bool gamePad;

    /// <summary>
    /// Only the first assigned joystick is looked at, and gamePad turns true for any joystick, not
    /// just a DualShock 4. The light keeps the profile colour's hue and brightness but forces full
    /// saturation, so a pale pink (h 0, s 0.3, v 1) becomes pure red. Needs profile to be set
    /// first.
    /// </summary>
    public void ColorizeGameControler()
    {
        if (InputPlayer.controllers.joystickCount > 0)
        {
            gamePad = true;
            Joystick ctrl = InputPlayer.controllers.Joysticks[0];
            if (ctrl != null)
            {
                Rewired.ControllerExtensions.DualShock4Extension ds4 = ctrl.GetExtension<Rewired.ControllerExtensions.DualShock4Extension>();
                if (ds4 != null)
                {
                    float h, s, v;
                    Color.RGBToHSV(profile.playerColor, out h, out s, out v);

                    Color32 lightColor = Color.HSVToRGB(h, 1f, v);
                    lightColor.a = 30;
                    ds4.SetLightColor(lightColor);
                }
            }
        }
    }


    /// <summary>
    /// Leaves profile and color for the caller, and AddLobbyPlayer fills them in right after.
    /// </summary>
    public LobbyPlayer(Player player, int id)
    {
        this.InputPlayer = player;
        Id = id;
    }
    public LobbyPlayer()
    {
    }

    /// <summary>
    /// Stays white until AddLobbyPlayer copies the profile colour.
    /// </summary>
    public Color color = Color.white;
}



public class LobbyPlayersManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first manager to run Start and never cleared in the shown code.
    /// </summary>
    public static LobbyPlayersManager Instance;

    public List<LobbyPlayer> LobbyPlayers = new List<LobbyPlayer>();

    public bool allowToJoin = true;

    void Start()
    {
        // A second manager destroys itself, so only one set of Rewired handlers is ever
        // subscribed.
        if (Instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(this);
            Instance = this;
            ReInput.ControllerConnectedEvent += OnControllerConnected;
            ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;
            ReInput.ControllerPreDisconnectEvent += OnControllerPreDisconnect;
        }
    }

    /// <summary>
    /// Also runs for destroyed duplicates, where removing handlers that were never added does
    /// nothing.
    /// </summary>
    void OnDestroy()
    {
        ReInput.ControllerConnectedEvent -= OnControllerConnected;
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
        ReInput.ControllerPreDisconnectEvent -= OnControllerPreDisconnect;
    }

    void Update()
    {
    }

    /// <summary>
    /// Menu maps are turned back on before PlayerDisconnected fires, and the player is still in
    /// LobbyPlayers while listeners run.
    /// </summary>
    public void RemoveLobbyPlayer(LobbyPlayer player)
    {
        player.InputPlayer.controllers.maps.SetMapsEnabled(true, "Menu");
        if (PlayerDisconnected != null)
        {
            PlayerDisconnected.Invoke(player);
        }
        LobbyPlayers.Remove(player);

        GameProfileManager.Instance.RemoveUsedPlayerProfiles(player.profile);
    }

    /// <summary>
    /// Unlike RemoveLobbyPlayer, this does not call RemoveUsedPlayerProfiles for the cleared
    /// players.
    /// </summary>
    public void ClearLobbyPlayers()
    {
        for (int i = 0; i < LobbyPlayers.Count; i++)
        {
            var item = LobbyPlayers[i];
            item.InputPlayer.controllers.maps.SetMapsEnabled(true, "Menu");
            if (PlayerDisconnected != null)
            {
                PlayerDisconnected.Invoke(item);
            }
        }
        // The list is cleared only after the loop, so every PlayerDisconnected listener still sees
        // the full list.
        LobbyPlayers.Clear();
    }

    public GenericEvent<LobbyPlayer> PlayerJoined = new GenericEvent<LobbyPlayer>();
    public GenericEvent<LobbyPlayer> PlayerDisconnected = new GenericEvent<LobbyPlayer>();
    public GenericEvent<Controller> ControllerConnected = new GenericEvent<Controller>();
    public GenericEvent<LobbyPlayer> ControllerPreDisconnected = new GenericEvent<LobbyPlayer>();

    /// <summary>
    /// Applied on join to the first two axes of the joystick's calibration map.
    /// </summary>
    public float GamePadDeadZone = 0.25f;

    // Creates a new LobbyPlayer if there's less than 4
    public LobbyPlayer AddLobbyPlayer(Player player, MideRel.PlayerProfile profile)
    {
        // Callers get null once four players are present and must check for it.
        if (LobbyPlayers.Count >= 4)
        {
            Debug.LogError("Jest juz 4 graczy");
            return null;
        }

        // Id is the lowest one no present player has, 0 to 3: with ids 0, 1, 2, removing 0 and
        // adding one gives 0 again.
        int id = 0;
        while (LobbyPlayers.Exists(p => p.Id == id))
        {
            id++;
        }
        LobbyPlayer lobbyPlayer = new LobbyPlayer(player, id);
        Debug.Log("Using profile name = " + profile.profileName);

        lobbyPlayer.profile = profile;
        lobbyPlayer.color = profile.playerColor;
        LobbyPlayers.Add(lobbyPlayer);

        // Must come after profile is assigned, because ColorizeGameControler reads
        // profile.playerColor.
        lobbyPlayer.ColorizeGameControler();
        GameProfileManager.Instance.AddUsedPlayerProfiles(profile);

        if (PlayerJoined != null)
        {
            PlayerJoined.Invoke(lobbyPlayer);
        }

        // The dead zone goes to the last active controller, not to Joysticks[0]. If that
        // controller was a keyboard or mouse, nothing is changed.
        Controller c = player.controllers.GetLastActiveController();
        if (c != null && c.type == ControllerType.Joystick)
        {
            Joystick joystick = player.controllers.GetLastActiveController() as Joystick;
            if (joystick != null)
            {
                var map = joystick.calibrationMap;
                map.GetAxis(0).deadZone = GamePadDeadZone;
                map.GetAxis(1).deadZone = GamePadDeadZone;
            }
        }




        return lobbyPlayer;
    }

    public void Reset()
    {

    }

    /// <summary>
    /// Vibrates every joystick assigned to the player's input player.
    /// </summary>
    public void Vibrate(VibrationSetting setting, LobbyPlayer player)
    {
        Vibrate(setting, player.InputPlayer.controllers.Joysticks);

    }

    /// <summary>
    /// Only ever raises vibration. With LeftMotorSpeed 0.3 and RightMotorSpeed 0.8 the request is
    /// 0.8. A pad whose strongest motor runs at 0.5 gets every motor set to 0.8 for Duration, and
    /// one already at 0.9 is left as it is.
    /// </summary>
    public void Vibrate(VibrationSetting setting, IList<Joystick> joysticks)
    {
        if (!GameProfileManager.Instance.globalProfile.VibrationsEnabled) return;

        foreach (Joystick j in joysticks)
        {
            
            if (j.supportsVibration)
            {
                
                float requestedStrength = setting.MotorSpeed;
                float currentStrength = 0;


                // Finds the strongest motor currently running on this joystick.
                for (int i = 0, l = j.vibrationMotorCount; i < l; i++)
                {
                    float motorStrength = j.GetVibration(i);
                    if (motorStrength > currentStrength)
                    {
                        currentStrength = motorStrength;
                    }
                }

                if (currentStrength < requestedStrength)
                {
                    // Every motor gets the same strength, so the left and right values only matter
                    // through their maximum.
                    for (int i = 0; i < j.vibrationMotorCount; i++)
                    {
                        j.SetVibration(i, requestedStrength, setting.Duration,false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raises ControllerConnected for each Rewired controller matching both the id and the type.
    /// </summary>
    private void OnControllerConnected(ControllerStatusChangedEventArgs args)
    {
        Debug.Log("A controller was connected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);

        // Find controller
        foreach (Controller c in ReInput.controllers.Controllers)
        {
            if (c.id == args.controllerId && c.type == args.controllerType)
            {
                ControllerConnected.Invoke(c);
            }
        }
    }

    /// <summary>
    /// Only logs; lobby players are not removed here.
    /// </summary>
    private void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        Debug.Log("A controller was disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);

    }
    /// <summary>
    /// Matches by each player's last active controller, so a player whose disconnecting pad was not
    /// the last one used gets no ControllerPreDisconnected.
    /// </summary>
    private void OnControllerPreDisconnect(ControllerStatusChangedEventArgs args)
    {
        foreach (LobbyPlayer p in LobbyPlayers)
        {
            Controller c = p.InputPlayer.controllers.GetLastActiveController();
            if (c != null && c.id == args.controllerId && c.type == args.controllerType)
            {
                ControllerPreDisconnected.Invoke(p);
            }
        }

        Debug.Log("A controller is being disconnected! Name = " + args.name + " Id = " + args.controllerId + " Type = " + args.controllerType);
    }
}
