/*
 * Opens the upgrade screen after the menu has built the lobby, plays the boards by pressing input
 * actions one frame at a time, and checks the profile stats, texts and scene changes that result.
 * Open runs an optional hook on lobby player 0's profile before the load and keeps the load log in
 * _log. Board reads a player's BoardManager. Tile builds detached tiles so the tests can call the
 * board skill code directly.
 */
using System;
using System.Linq;
using MideRel;
using Rewired;
using Scenes;
using UnityEngine;
using UpgradeRunes;
using Xunit;

/// <summary>
/// The upgrade screen with the lobby the start makes; the board's random draws start from seed 1.
/// </summary>
public class UpgradeTests : GameTest
{
    private static PlayerProfile Profile => LobbyPlayersManager.Instance.LobbyPlayers[0].profile;

    /// <summary>
    /// Log of the most recent upgrade-scene load, set by Open and read by the tests that check for
    /// load-time errors.
    /// </summary>
    private string _log;

    private BoardManager Open(Action<PlayerProfile> before = null)
    {
        Load(GameScenes.Menu, 3);
        before?.Invoke(Profile);
        // Seeding after the menu and the hook, right before the load, keeps the board draws the
        // same in every test.
        UnityEngine.Random.InitState(1);
        _log = Logged(() => Load(UpgradeScene.Name, 2));
        return Board(0);
    }

    private static BoardManager Board(int i) => UnityEngine.Object.FindObjectOfType<UpgradeScreen>().boards.boards[i].GetComponent<BoardManager>();

    /// <summary>
    /// A frame follows each press so the input is handled before the next step.
    /// </summary>
    private static void Press(string action, bool negative = false, int player = 0)
    {
        ReInput.Press(player, action, negative);
        Frames(1);
    }

    /// <summary>Digs (1,0) then up to (1,3), right, and down to (2,1): seven digs, no dead end.</summary>
    private static void DigSeven()
    {
        // RuneModeLeft selects the rune tab, and each move is followed by Interact to dig. A
        // trailing minus marks a negative press on that axis and is stripped from the action name.
        Press("RuneModeLeft");
        foreach (var move in new[] { "MoveX", "MoveY", "MoveY", "MoveY", "MoveX", "MoveY-", "MoveY-" })
        {
            Press(move.TrimEnd('-'), move.EndsWith("-"));
            Press("Interact");
        }
        Frames(1);
    }

    private static TileScript Tile(BlockType type, params BlockType[] neighbours)
    {
        var tile = new GameObject("Tile").AddComponent<TileScript>();
        // The third argument is 0 for an Empty tile and 10 for any other kind, so the stat sums in
        // these tests count in tens.
        tile.currentBlock = new Block(0, type, type == BlockType.Empty ? 0 : 10);
        tile.neighbours.AddRange(neighbours);
        return tile;
    }

    /// <summary>
    /// Single throws unless exactly one child of the board has this name.
    /// </summary>
    private static AudioSource Sound(BoardManager board, string name) => board.transform.Cast<Transform>().Single(t => t.name == name).GetComponent<AudioSource>();

    [Fact]
    public void ADigAddsTheRunesStatsAndSpendsAStep()
    {
        var board = Open();
        Press("RuneModeLeft");
        Press("MoveX");
        // This is the tile selected by the single MoveX step, and its description shows before
        // anything is dug.
        var tile = board.GetComponentInChildren<RunesBoardHandler>().tileCollection[new Vector2(1, 0)].GetComponent<TileScript>();
        Assert.Equal("+10 defence" + Environment.NewLine, board.skillDescription.text);

        Press("Interact");
        Frames(1);

        Assert.Equal(TileState.Taken, tile.tileState);
        // The stats are in the order attack, spirit, hp, defence, and only defence gains the
        // rune's 10.
        Assert.Equal(new[] { 0, 0, 0, 10 }, new[] { Profile.stats.attack, Profile.stats.spirit, Profile.stats.hp, Profile.stats.defence });
        Assert.Equal("10", board.GetComponentInChildren<StatsIconsLightsUp>().shieldSummary.text);
        // The board starts with seven steps, and one dig leaves 6.
        Assert.Equal("6", board.stepsOnTab.text);
        Assert.Equal("Moves left: 6", board.hintDescription.text);
    }

    [Fact]
    public void ABoardCompletesWhenStepsRunOutAndADoneBoardConfirmsAtOnceAndReturnsToTheMap()
    {
        // There is one level to upgrade, so confirming the board drops it to 0.
        var board = Open(p => GameProfileManager.Instance.gameProfile.levelsToUpgrade = 1);
        var runes = board.GetComponentInChildren<RunesBoardHandler>(true);
        DigSeven();
        Assert.True(runes.IsCompleted());
        Assert.False(board.stepsOnTab.gameObject.activeSelf);
        Assert.Equal(7, runes.tileCollection.Values.Count(t => t.GetComponent<TileScript>().tileState == TileState.Taken));
        Assert.Equal("Done here. Switch to the other tab.", board.hintDescription.text);
        Press("RuneModeRight");
        Press("Interact");
        Frames(2);
        Assert.Equal("Press Start when you are ready.", board.hintDescription.text);

        // Ready on a finished board confirms without a question box, and 63 frames cover the wait
        // before Map loads.
        var log = Logged(() => { Press("Ready"); Frames(63); });

        Assert.False(board.messageBox.panel.activeSelf);
        Assert.True(board.playerIsDone);
        Assert.Contains("Loading scene Map", log);
        Assert.Equal(0, GameProfileManager.Instance.gameProfile.levelsToUpgrade);
    }

    [Fact]
    public void TakingASkillAddsItAndRemovesTheOtherOffers()
    {
        var board = Open();
        var panel = board.GetComponentInChildren<SkillBoardHandler>().skillPanel;
        // Cleave is the offer selected when the board opens, and MoveX moves to Lucky Blow, whose
        // description also lists the skills it unlocks.
        Assert.StartsWith("<b>Cleave</b>", board.skillDescription.text);
        Press("MoveX");
        Assert.Equal("<b>Lucky Blow</b>" + Environment.NewLine + "25% chance to deal 10 extra damage.\r\n<size=7><color=#46907BFF>Unlocks:\nThunder Strike\nFury</color></size>", board.skillDescription.text);

        Press("Interact");
        Frames(2);

        // Lucky Blow is stored as criticalHit. The other offers are removed, leaving one selected
        // icon.
        Assert.Equal(new[] { "criticalHit" }, Profile.skills);
        Assert.Equal(new[] { "criticalHit" }, panel.GetComponentsInChildren<SkillIcon>().Select(i => i.rewiredButton.customTag));
        Assert.True(panel.GetComponentInChildren<SkillIcon>().rewiredButton.isSelected);
        Assert.False(board.NewSkillIndicator.activeSelf);
        Assert.Equal("Done here. Switch to the other tab.", board.hintDescription.text);
    }

    [Fact]
    public void TakingAOneTimeBoardSkillAddsItsStatsAtOnce()
    {
        // Every skill except extraMoves is already owned, so extraMoves is the only new offer and
        // is the one selected.
        var board = Open(p => p.skills.AddRange(UpgradeAssets.Skills().RuneList.Select(r => r.Name).Where(n => n != "extraMoves")));
        Assert.Equal("extraMoves", board.GetComponentsInChildren<SkillIcon>().First(i => i.itsNewSkill).rewiredButton.customTag);

        Press("Interact");

        // Taking the skill raises boardSteps to 1 at once, with no frame in between.
        Assert.Equal(1, Profile.stats.boardSteps);
    }

    [Fact]
    public void ConfirmingAnIncompleteBoardAsksFirstAndTheMapWaitsForEveryBoard()
    {
        ReInput.Configure(2);
        var first = Open();
        Press("Ready");
        // Readying with digs left opens the question box.
        Assert.True(first.messageBox.panel.activeSelf);
        Assert.Equal("Some of your upgrades are not used yet. Finish anyway?", first.messageBox.label.text);
        // The box takes 13 frames before it accepts input. UIHorizontal pressed negative moves to
        // the choice that confirms, because UISubmit alone, as player 1 shows below, leaves the
        // board undone.
        Frames(13);
        Press("UIHorizontal", true);
        Press("UISubmit");
        Frames(65);
        Assert.True(first.playerIsDone);
        Assert.Equal("Waiting for the other players...", first.hintDescription.text);

        var second = Board(1);
        Press("Ready", player: 1);
        Frames(13);
        Press("UISubmit", player: 1);
        Frames(65);
        // Submitting without moving first declines, so the second board is not done and Map waits
        // for it.
        Assert.False(second.playerIsDone);
        Press("Ready", player: 1);
        Frames(13);
        Press("UIHorizontal", true, 1);
        Press("UISubmit", player: 1);

        Assert.Contains("Loading scene Map", Logged(() => Frames(65)));
    }

    [Fact]
    public void WithTheIdleTimeoutOnAPlayerIdleFor32SecondsIsDoneAndTheMapLoads()
    {
        var board = Open();
        GameGlobals.Cheats.valkiriaTimeoutMode = true;
        try
        {
            // The wait is 32 seconds at sixty frames a second plus five spare frames, and the
            // finally block turns the timeout off so later tests run without it.
            Assert.Contains("Loading scene Map", Logged(() => Frames(32 * 60 + 5)));
            Assert.True(board.playerIsDone);
        }
        finally
        {
            GameGlobals.Cheats.valkiriaTimeoutMode = false;
        }
    }

    [Fact]
    public void FirstPickAddsToTheFirstRuneAndMoreStatsRoundsItsSpiritValueUp()
    {
        var skills = Open(p => p.skills.AddRange(new[] { "firstPick", "moreStats" })).boardSkills;
        // With firstPick the first attack rune reads +17 instead of its base 10.
        Assert.Equal("+17 attack" + Environment.NewLine, skills.GetTileDescr(Tile(BlockType.Attack)));

        skills.AddStats(Tile(BlockType.Attack));
        skills.AddStats(Tile(BlockType.Spirit));
        skills.AddStats(Tile(BlockType.Attack));

        // The three 10-point runes come out as 17 attack, 12 spirit and 14 attack.
        Assert.Equal(12, Profile.stats.spirit);
        Assert.Equal(17 + 14, Profile.stats.attack);
    }

    [Fact]
    public void CountMovesAddsToEveryFifthRuneOfAKind()
    {
        // Four health runes and one attack rune come first, so the next health rune is the fifth
        // of its kind.
        var skills = Open(p => p.skills.Add("countMoves")).boardSkills;
        for (int i = 0; i < 4; i++)
        {
            skills.AddStats(Tile(BlockType.Health));
        }
        skills.AddStats(Tile(BlockType.Attack));
        // The preview for that fifth health rune is 15, which is 5 above the base 10.
        Assert.Equal("+15 health" + Environment.NewLine, skills.GetTileDescr(Tile(BlockType.Health)));

        skills.AddStats(Tile(BlockType.Health));
        skills.AddStats(Tile(BlockType.Health));

        // Health is four runes at 10, the fifth at 15 and the sixth back at 10, which makes 65.
        // Attack keeps its plain 10.
        Assert.Equal(40 + 15 + 10, Profile.stats.hp);
        Assert.Equal(10, Profile.stats.attack);
    }

    [Fact]
    public void EmptyRuneSkillGivesEveryStatAndNeighbourSkillAddsTheNeighboursKinds()
    {
        var skills = Open(p => p.skills.AddRange(new[] { "emptyRune", "neighbourStat" })).boardSkills;

        // This empty tile has neighbours attack, empty and attack. Each stat gains 2, and attack
        // gains 2 more from its attack neighbours.
        skills.AddStats(Tile(BlockType.Empty, BlockType.Attack, BlockType.Empty, BlockType.Attack));

        Assert.Equal(new[] { 4, 2, 2, 2 }, new[] { Profile.stats.attack, Profile.stats.spirit, Profile.stats.hp, Profile.stats.defence });
        Assert.True(skills.PlayerHasEmptyStatSkill);
    }

    [Fact]
    public void GetDescriptionFillsEachDescriptionType()
    {
        // GetDescription takes the profile, so spirit is set before the texts are read.
        Open(p => p.stats.spirit = 4);
        var data = ItemsTypeResources.Instance.skillsDefinition;
        string Describe(string name) => data.GetRuneByName(name).GetDescription(Profile);

        Assert.Equal("One more move on the rune board.", Describe("extraMoves"));
        Assert.Equal("24% chance to heal when hit.", Describe("secondWind"));
        Assert.Equal("Empty runes give +2 to every stat.", Describe("emptyRune"));
        Assert.Equal("25% chance to deal 10 extra damage.", Describe("criticalHit"));
        Assert.Equal("Vikings gain +2-5 attack with a 50% chance.", Describe("rally"));
        Assert.Equal("Heal 10% of the damage you deal.", Describe("lifeSteal"));
        Assert.Equal("Deal 30% more damage.", Describe("fury"));
        Assert.Equal("Vikings take 15%-30% less damage.", Describe("shieldWall"));
        // Changing extraMoves to the Chance type gives it a format its text does not fit, so the
        // description comes back empty and an error is logged.
        data.GetRuneByName("extraMoves").SkillDescriptionType = SkillDescriptionType.Chance;
        var log = Logged(() => Assert.Equal("", Describe("extraMoves")));
        Assert.Contains("Error: SkillRuneDefinition.GetDescription invalid format for skills.extraMoves.description", log);
    }

    [Fact]
    public void SkillDataFindsByNameDrawsWithoutRepeatsAndFindsTheNextLevel()
    {
        Open();
        var data = ItemsTypeResources.Instance.skillsDefinition;

        // The lookup by name ignores case but logs a warning when the case differs.
        Assert.Contains("Warning: Weird issue with name comparison", Logged(() => Assert.Same(data[0], data.GetRuneByName("FIRSTPICK"))));
        Assert.Null(data.GetRuneByName("ghost"));
        // Drawing Count times yields Count distinct runes, so GetRandom does not repeat within
        // those draws.
        Assert.Equal(data.Count, Enumerable.Range(0, data.Count).Select(i => data.GetRandom()).Distinct().Count());
        Assert.Same(data.GetRuneByName("moreStats"), data.GetNextLevelRune("firstPick"));
    }

    [Fact]
    public void AnEmptySkillListStillOpensTheSkillsTab()
    {
        // additionalSkills of -2 leaves no offers, yet the tab opens without errors and already
        // reads as done.
        Open(p => p.stats.additionalSkills = -2);

        Assert.DoesNotContain("Error", _log);
        Assert.Equal("Done here. Switch to the other tab.", Board(0).hintDescription.text);
    }

    [Fact]
    public void AnUnknownSkillFromASaveIsLoggedAndGetsNoIcon()
    {
        // The unknown saved skill is logged and skipped without an exception, leaving two icons
        // with the first one selected.
        var board = Open(p => p.skills.Add("ghost"));

        Assert.Contains("Error: Skill rune definition from save not found=ghost", _log);
        Assert.DoesNotContain("NullReference", _log);
        Assert.Equal(2, board.GetComponentsInChildren<SkillIcon>().Length);
        Assert.True(board.GetComponentsInChildren<SkillIcon>()[0].rewiredButton.isSelected);
    }

    [Fact]
    public void BoardEventsPlayTheirSoundsFromTheResources()
    {
        var board = Open();
        Press("RuneModeLeft");
        Press("MoveX");
        Press("Interact");

        // Sound children are named "Sound " plus the event, and Substring(6) strips that prefix to
        // give the clip name "board <event>".
        foreach (var name in new[] { "Sound TabSwitched", "Sound RuneForged" })
        {
            var source = Sound(board, name);
            Assert.True(source.isPlaying);
            Assert.Equal("board " + name.Substring(6), source.clip.name);
            Assert.InRange(source.volume, 0.8f, 1f);
        }
        Assert.False(Sound(board, "Sound EmptyForged").isPlaying);
        // The None event has no clip, so the lookup returns null and logs an error.
        Assert.Contains("Error: Audio clip not found", Logged(() => Assert.Null(ItemsTypeResources.Instance.GetClipForEvent(RuneBoardEvents.None))));
    }
}
