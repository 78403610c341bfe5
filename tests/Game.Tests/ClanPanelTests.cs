/*
 * Tests that drive the map's clan panel through simulated input and then read its widgets, the
 * profile and the clan manager. Open seeds the global profile, saves it and restarts the engine,
 * so the panel is built from saved state. Press feeds one action and returns the log of the frames
 * it ran. Events taps one icon's EventHub, and it only records events raised after it is attached,
 * so tests call it after Open. The properties below resolve fresh objects on every read.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MideRel;
using Rewired;
using RogulikeMap;
using Scenes;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The clan panel as the map opens it: a global profile saved through the game's own Save, the start
/// to the map, then the ClanPanel, UIHorizontal, SelectClan, Pause and UICancel actions.
/// </summary>
public class ClanPanelTests : GameTest
{
    /// <summary>
    /// Each accessor is re-evaluated on use, so after EngineLoop.Reset they reach the reloaded
    /// singletons rather than stale ones.
    /// </summary>
    private static GlobalProfile Global => GameProfileManager.Instance.globalProfile;
    private static MapPlayerManager Party => MapManager.Instance.playerManager;
    private static ClanPanel Panel => Party.ClanPanel.GetComponent<ClanPanel>();
    private static List<ClanIcon> Icons => Panel.Clans;

    /// <summary>Iron (selected) has warriors, an archer and a barbarian, Raven (30 coins) an archer, a skald and a volva, Wolf (50) a thrall, a jarl and a barbarian.</summary>
    private static void Open(int coins, string[] unlocked, params VikingTypes[] discovered)
    {
        Load(GameScenes.Menu, 3);
        // Each discovered type is passed to the profile one by one before the save.
        discovered.ToList().ForEach(Global.DiscoverViking);
        // The names are added after entries already in the list; with none added, the list holds
        // only "Iron".
        Global.unlockedClans.AddRange(unlocked);
        Global.UpgradePoints = coins;
        Global.Save(null, null);

        // The restart discards the live objects, so the second load reads the seeded values back
        // through the saved profile.
        EngineLoop.Reset();
        Load(GameScenes.Menu, 3);
        // Five frames let the map finish starting before the panel is opened; the open then runs
        // two frames.
        Frames(5);
        Press("ClanPanel", 1);
    }

    private static string Press(string action, int frames = 0)
    {
        return Logged(() =>
        {
            // The action is pressed for player 0, and the frames after it let the panel react
            // before the log is returned.
            ReInput.Press(0, action, false);
            Frames(1 + frames);
        });
    }

    private static List<ClanIconEvents> Events(ClanIcon icon)
    {
        var events = new List<ClanIconEvents>();
        // Every raised event is appended in the order it arrives, so tests can compare whole
        // sequences.
        icon.EventHub.Add((i, e) => events.Add(e.Event));
        return events;
    }

    private static string[] Vikings()
    {
        // Hidden panels are skipped, and " x2" is added when the second avatar is shown, as for
        // Iron's two warriors.
        return Panel.VikingPanels.Where(p => p.gameObject.activeSelf).Select(p => p.vikingName.text + (p.Avatar2.gameObject.activeSelf ? " x2" : "")).ToArray();
    }

    [Fact]
    public void OpeningMarksDiscoveredAndUnlockedClansFillsTheIconsAndFocusesTheSelectedOne()
    {
        // Discovering skald and volva is expected to reveal Raven but not Wolf, and 40 coins cover
        // Raven's price of 30.
        Open(40, new string[0], VikingTypes.skald, VikingTypes.volva);

        Assert.True(Party.ClanPanel.activeSelf);
        // Interactable follows discovery, so the undiscovered Wolf icon cannot be pressed.
        Assert.Equal(new[] { true, true, false }, Icons.Select(i => i.isDiscovered));
        Assert.Equal(new[] { true, true, false }, Icons.Select(i => i.myButton.interactable));
        Assert.Equal(new[] { true, false, false }, Icons.Select(i => i.isUnlocked));
        Assert.Equal(new[] { "clan Iron", "clan Raven", "clan Wolf" }, Icons.Select(i => i.image.sprite.name));
        // The selected clan is drawn white, a discovered locked clan gets lockedColor, and an
        // undiscovered clan gets noDiscoveredColor.
        Assert.Equal(new Color[] { Color.white, Icons[1].lockedColor, Icons[2].noDiscoveredColor }, Icons.Select(i => i.image.color));
        // Only the discovered locked clan shows its price tag.
        Assert.Equal(new[] { false, true, false }, Icons.Select(i => i.price.transform.parent.gameObject.activeSelf));
        Assert.Equal("30", Icons[1].price.text);
        Assert.Equal(new[] { true, false, false }, Icons.Select(i => i.activeMark.activeSelf));
        Assert.Same(Icons[0].gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.Equal("Clan of the Bear", Panel.clanNameLabel.text);
        Assert.Equal("40", Panel.coins.text);
    }

    [Fact]
    public void FocusShowsTheClanItsHintAndVikingsOrQuestionMarksWhenUndiscovered()
    {
        Open(40, new string[0], VikingTypes.skald, VikingTypes.volva);
        // The focused, already selected clan shows no hint.
        Assert.Equal("", Panel.buttonHint.text);
        Assert.Equal(new[] { "Warrior x2", "Archer", "Barbarian" }, Vikings());

        Press("UIHorizontal");
        Assert.Equal("Clan of the Raven", Panel.clanNameLabel.text);
        Assert.Equal("Quick and watchful. Their archers see the enemy first.", Panel.clanDescriptionLabel.text);
        Assert.Equal("Buy this clan", Panel.buttonHint.text);
        Assert.Equal(new[] { "Archer", "Skald", "Volva" }, Vikings());

        // On an undiscovered clan the name and description are masked, no hint is given and no
        // viking panel stays active.
        Press("UIHorizontal");
        Assert.Equal("????", Panel.clanNameLabel.text);
        Assert.Equal("????", Panel.clanDescriptionLabel.text);
        Assert.Equal("", Panel.buttonHint.text);
        Assert.Empty(Vikings());
    }

    [Fact]
    public void ALanguageChangeRetranslatesAVikingPanelWithItsFirstHero()
    {
        Open(0, new string[0], VikingTypes.skald, VikingTypes.volva);
        var warriors = Panel.VikingPanels[0];
        var secondWarrior = ClanManager.Instance.GetCurrentClan().Vikings[1];
        // Reflection overwrites the private name cache of the clan's second warrior with a skald
        // key, so a retranslation that read that hero would show the skald name.
        typeof(VikingDefinition).GetField("_translatedName", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(secondWarrior, "vikings.skald.name");

        LocalizationDictionary.I.ChangeLanguage("pl");
        // The language is switched first, so UpdateLocalization runs against the "pl" dictionary.
        warriors.UpdateLocalization();

        // The expected text is looked up in the same dictionary, not written out, so the test
        // holds for any Polish wording.
        Assert.Equal(LocalizationDictionary.I.Get("vikings.warrior.name"), warriors.vikingName.text);
    }

    [Fact]
    public void APurchaseTakesTheCoinsSelectsTheClanAndIsSavedOnCloseForTheNextStart()
    {
        // Raven is already owned, and discovering thrall and jarl as well reveals Wolf, which is
        // bought here for 50 of the 60 coins.
        Open(60, new[] { "Raven" }, VikingTypes.skald, VikingTypes.volva, VikingTypes.thrall, VikingTypes.jarl);
        var events = Events(Icons[2]);
        // Two moves right take focus from Iron to Wolf.
        Press("UIHorizontal");
        Press("UIHorizontal");

        var log = Press("SelectClan");

        // A purchase raises PurchasedClan before the same events a plain selection raises.
        Assert.Equal(new[] { ClanIconEvents.PurchasedClan, ClanIconEvents.ChangedClan, ClanIconEvents.LoadingScreenUnlockClanIcon }, events);
        Assert.Contains("Steam achievement: ALL_CLANS", log);
        // 60 − 50 leaves 10, and the coin label follows at once.
        Assert.Equal(10, Global.UpgradePoints);
        Assert.Equal("10", Panel.coins.text);
        Assert.Equal("Wolf", Global.selectedClan);
        Assert.Same(Icons[2].clanData, ClanManager.Instance.GetCurrentClan());
        Assert.Equal(new[] { false, false, true }, Icons.Select(i => i.activeMark.activeSelf));

        // Closing with Pause after a change saves the global profile and hides the loading
        // valknut.
        log = Press("Pause");
        Assert.Contains("Profile saving, name: GlobalGameProfile", log);
        Assert.False(Party.ClanPanel.activeSelf);
        Assert.False(Panel.loadingValknut.activeSelf);

        // After the restart the bought clan is still owned and selected, and the unlocked list
        // keeps the order Iron, Raven, Wolf.
        EngineLoop.Reset();
        Load(GameScenes.Menu, 3);
        Frames(5);
        Assert.Equal(new[] { "Iron", "Raven", "Wolf" }, Global.unlockedClans);
        Assert.Equal(10, Global.UpgradePoints);
        Assert.Equal("Wolf", ClanManager.Instance.GetCurrentClan().clanName);
        Assert.Equal("Clan of the Wolf", Party.clanName.text);
    }

    [Fact]
    public void TooFewCoinsOrAnUndiscoveredClanChangeNothingAndTheCloseDoesNotSave()
    {
        // 20 coins are below Raven's 30, and Wolf stays undiscovered.
        Open(20, new string[0], VikingTypes.skald, VikingTypes.volva);
        var raven = Events(Icons[1]);
        var wolf = Events(Icons[2]);

        Press("UIHorizontal");
        Press("SelectClan");
        Press("UIHorizontal");
        Press("SelectClan");

        // Each refused press raises only its reason event, and the coins, unlocked list and
        // selection stay as they were.
        Assert.Equal(new[] { ClanIconEvents.NoCoinToPurchaseClan }, raven);
        Assert.Equal(new[] { ClanIconEvents.NoDiscoveredYet }, wolf);
        Assert.Equal(20, Global.UpgradePoints);
        Assert.Equal(new[] { "Iron" }, Global.unlockedClans);
        Assert.Equal("Iron", Global.selectedClan);
        Assert.Equal("Iron", ClanManager.Instance.GetCurrentClan().clanName);

        // With nothing changed, closing with UICancel writes no profile.
        Assert.DoesNotContain("Profile saving", Press("UICancel"));
        Assert.False(Party.ClanPanel.activeSelf);
    }

    [Fact]
    public void AnUnlockedClanIsSelectedForNoCoinsAndTheMinipanelSwitchShowsIt()
    {
        Open(5, new[] { "Raven" }, VikingTypes.skald, VikingTypes.volva);
        var events = Events(Icons[1]);
        // An owned, unselected clan offers "Choose this clan" rather than a purchase.
        Press("UIHorizontal");
        Assert.Equal("Choose this clan", Panel.buttonHint.text);

        // Choosing an owned clan raises no PurchasedClan event and costs nothing, so the 5 coins
        // remain.
        Press("SelectClan");
        Assert.Equal(new[] { ClanIconEvents.ChangedClan, ClanIconEvents.LoadingScreenUnlockClanIcon }, events);
        Assert.Equal("Raven", Global.selectedClan);
        Assert.Equal(5, Global.UpgradePoints);
        // Unlike the unchanged close above, this UICancel close saves, because the selection
        // changed.
        Assert.Contains("Profile saving, name: GlobalGameProfile", Press("UICancel"));

        // Once the panel is closed, DPadRight on the map is expected to show Raven's name and
        // image on the party without changing the selection.
        Press("DPadRight");
        Assert.Equal("Clan of the Raven", Party.clanName.text);
        Assert.Equal("clan Raven", Party.clanImage.sprite.name);
        Assert.Equal("Raven", Global.selectedClan);
    }
}
