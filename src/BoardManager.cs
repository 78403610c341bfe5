/*
 * Runs one player's rune-and-skill upgrade board. Init binds the player, pairs each BoardTab with
 * a TabHandler found under this object and opens the Skills tab. Every frame, Update checks
 * whether all tabs report completion, picks the hint text, and reads the Ready and tab-switch
 * buttons. Ready either toggles the confirmed state or, while tabs are unfinished, opens a yes/no
 * MessageBox whose callback confirms. playerIsDone becomes true after staying confirmed for
 * completeTimeOut seconds, or under the idle cheat after 32 seconds without input.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UpgradeRunes;

public class BoardManager : MonoBehaviour, IHaveEventHub<BoardManager, RuneBoardEventsArgs, RuneBoardEvents>
{
    public enum BoardMode
    {
        Runes, Skills
    }
    private BoardMode _currentMode;
    /// <summary>
    /// The same instance is exposed through EventHub for the IHaveEventHub interface.
    /// </summary>
    public EventHub<BoardManager, RuneBoardEventsArgs, RuneBoardEvents> _eventHub = new EventHub<BoardManager, RuneBoardEventsArgs, RuneBoardEvents>();
    public EventHub<BoardManager, RuneBoardEventsArgs, RuneBoardEvents> EventHub => _eventHub;
    public LobbyPlayer lobbyPlayer;
    public Text hintDescription;
    public Text skillDescription;
    public Text playerName;
    public List<BoardTab> boardTabs;
    public BoardSkillManager boardSkills;
    public bool playerIsDone = false;
    private bool _boardCompleted;
    /// <summary>
    /// Seconds without any button press, counted only while the idle-timeout cheat is on.
    /// </summary>
    private float playerIdle = 0;
    public float completeTimeOut;
    /// <summary>
    /// Seconds spent confirmed; reset to zero on every frame the board is not confirmed.
    /// </summary>
    private float _currentTimeOut;
    public MessageBox messageBox;
    /// <summary>
    /// True while the confirmation MessageBox is open; Ready and tab input are ignored until
    /// MessageCallback clears it.
    /// </summary>
    private bool _blockUserInput;
    public Text stepsOnTab;
    public GameObject NewSkillIndicator;
    /// <summary>
    /// Pending hint text that Update copies to hintDescription when _textChanged is set, so the
    /// last SetDescriptionText call in a frame wins.
    /// </summary>
    private string _descText = string.Empty;
    private bool _textChanged;

    void Start()
    {
    }
    /// <summary>
    /// Must run before Update, which reads lobbyPlayer and each tab's boardHandler.
    /// </summary>
    public void Init(LobbyPlayer player)
    {
        lobbyPlayer = player;
        playerName.text = player.profile.profileName;
        boardSkills = GetComponentInChildren<BoardSkillManager>();
        var lightsUp = GetComponentInChildren<StatsIconsLightsUp>();
        boardSkills.Init(player, lightsUp);
        var handlers = GetComponentsInChildren<TabHandler>(true);
        // Handlers are paired with boardTabs by index, in the order GetComponentsInChildren
        // returns them, inactive ones included, so both lists must line up and there must not be
        // more handlers than tabs.
        for (int i = 0; i < handlers.Length; i++) boardTabs[i].boardHandler = handlers[i];
        _currentMode = BoardMode.Skills;
        // Every tab's handler is initialised, but only the Skills tab is shown and refreshed; the
        // others are hidden.
        foreach (var t in boardTabs)
        {
            (t.boardHandler as IBoardTabs).Init(player, this);
            if (t.mode == _currentMode)
            {
                t.boardHandler.gameObject.SetActive(true);
                t.tabAnimator.SetTrigger("Highlighted");
                (t.boardHandler as IBoardTabs).RefreshTab(false);
            }
            else
            {
                t.boardHandler.gameObject.SetActive(false);
                t.tabAnimator.SetTrigger("Normal");
            }
        }
    }

    /// <summary>
    /// Only stores the text; Update applies it to the UI.
    /// </summary>
    public void SetDescriptionText(string text)
    {
        _textChanged = true;
        _descText = text;
    }

    private void Update()
    {
        if (GameGlobals.Cheats.valkiriaTimeoutMode)
        {
            // Any button press resets the idle timer; after 32 seconds without input the player is
            // marked done and told to wait.
            if (lobbyPlayer.InputPlayer.GetAnyButton() || lobbyPlayer.InputPlayer.GetAnyNegativeButton())
            {
                playerIdle = 0;
            }
            else if (!playerIsDone)
            {
                playerIdle += Time.deltaTime;
                if (playerIdle > 32)
                {
                    playerIsDone = true;
                    SetDescriptionText(LocalizationDictionary.I.Get(ItemsTypeResources.Instance.waitForOtherPlayers));
                }
            }
        }

        // isDone is true only when every tab's handler reports completion; an empty boardTabs list
        // counts as done.
        bool isDone = true;

        foreach (var i in boardTabs)
            if (!(i.boardHandler as IBoardTabs).IsCompleted())
                isDone = false;

        if (isDone && !_boardCompleted)
        {
            SetDescriptionText(LocalizationDictionary.I.Get(ItemsTypeResources.Instance.pressStart));
        }

        // Runs after the pressStart hint so that, once confirmed, the waiting text wins for this
        // frame.
        if (_boardCompleted)
        {
            SetDescriptionText(LocalizationDictionary.I.Get(ItemsTypeResources.Instance.waitForOtherPlayers));
        }

        if (_textChanged)
        {
            _textChanged = false;
            // Avoids reassigning identical text to the UI component.
            if (hintDescription.text != _descText)
            {
                hintDescription.text = _descText;
            }
        }

        if (_blockUserInput == false)
        {
            if (lobbyPlayer.InputPlayer.GetButtonDown("Ready"))
            {
                // Ready acts as a toggle: while confirmed it unconfirms, and the return skips the
                // rest of this frame's input handling.
                if (_boardCompleted)
                {
                    _boardCompleted = false;
                    return;
                }
                // With all tabs complete, Ready confirms without asking.
                if (isDone)
                {
                    _boardCompleted = true;
                    return;
                }
                // With unfinished tabs the player must confirm in the dialog; input stays blocked
                // until MessageCallback receives the answer.
                _blockUserInput = true;
                var text = LocalizationDictionary.I.Get(ItemsTypeResources.Instance.confirmationMessageBox);
                messageBox.ShowMessage(MessageCallback, lobbyPlayer, text, MessageBox.DialogType.YesNo);
            }
            // playerIsDone turns true after completeTimeOut seconds of staying confirmed.
            // Unconfirming resets both the timer and the flag, unless the idle timeout set it.
            if (_boardCompleted)
            {
                _currentTimeOut += Time.deltaTime;
                if (_currentTimeOut > completeTimeOut) playerIsDone = true;
            }
            else
            {
                _currentTimeOut = 0;
                playerIsDone = GameGlobals.Cheats.valkiriaTimeoutMode && playerIdle > 32;
                if (lobbyPlayer.InputPlayer.GetButtonDown("RuneModeLeft") || lobbyPlayer.InputPlayer.GetButtonDown("RuneModeRight"))
                {
                    SendEvent(RuneBoardEvents.TabSwitched);
                    // Both buttons step the same way; with two modes this alternates, Skills going
                    // to Runes and Runes++ giving Skills.
                    if (_currentMode == BoardMode.Skills) _currentMode = BoardMode.Runes;
                    else _currentMode++;
                    // Shows and refreshes the new tab with the current completion state, hiding
                    // all the others.
                    foreach (var t in boardTabs)
                    {
                        if (t.mode == _currentMode)
                        {
                            t.boardHandler.gameObject.SetActive(true);
                            t.tabAnimator.SetTrigger("Highlighted");
                            (t.boardHandler as IBoardTabs).RefreshTab(isDone);
                        }
                        else
                        {
                            t.boardHandler.gameObject.SetActive(false);
                            t.tabAnimator.SetTrigger("Normal");
                        }
                    }
                }

                // Only the visible tab is updated, and only while the board is not confirmed.
                foreach (var i in boardTabs)
                    if (i.mode == _currentMode) (i.boardHandler as IBoardTabs).UpdateTab();
            }
        }
    }

    /// <summary>
    /// Unblocks input whatever the answer; only Yes confirms the board, which then starts the
    /// completeTimeOut count.
    /// </summary>
    void MessageCallback(MessageBox.DialogResult res)
    {
        _blockUserInput = false;
        if (res == MessageBox.DialogResult.Yes)
        {
            _boardCompleted = true;
        }
    }

    public void SendEvent(RuneBoardEvents ev)
    {
        // Wraps the event in RuneBoardEventsArgs with this board as the sender.
        EventHub.Invoke(this, new RuneBoardEventsArgs(ev));
    }

    public void UpdateTileDesc(TileScript tile)
    {
        // BoardSkillManager builds the text and also lights the matching stat icons for this tile.
        skillDescription.text = boardSkills.GetTileDescr(tile);
    }
}
