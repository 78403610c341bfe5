/*
 * Tests for ClanManager: it stays a single instance across menu loads, it selects clans by name or
 * index and ignores unknown ones, and it looks up vikings, using the "Global" clan for a type the
 * current clan lacks. A second test checks a clan's own sex weighting on ClanDefinitonsData.
 */
using System.Linq;
using ClansTools;
using Scenes;
using Xunit;

public class ClanTests : GameTest
{
    private static ClanManager Clans => ClanManager.Instance;

    [Fact]
    public void MenuHoldsOneClanManagerThatSetsClansAndFallsBackForMissingVikings()
    {
        Load(GameScenes.Menu, 3);
        var first = Clans;
        Load(GameScenes.Menu, 3);
        // Loading the menu again keeps the first manager, not a new one.
        Assert.Same(first, Clans);
        Assert.Equal(GameProfileManager.Instance.globalProfile.selectedClan, Clans.GetCurrentClan().clanName);

        Clans.SetClan("Raven");
        Assert.Equal("Clan of the Raven", Clans.GetCurrentClan().clanDisplayName);
        // Index 3 is logged as an error, and the unknown name "Nobody" also leaves Raven selected.
        var log = Logged(() => Clans.SetClan(3));
        Clans.SetClan("Nobody");
        Assert.Contains("Error: not enought clan for id 3", log);
        Assert.Equal("Raven", Clans.GetCurrentClan().clanName);

        var volva = Clans.GetSpecificViking(VikingTypes.volva, VikingSex.female, out var clan);
        Assert.Equal(("Volva", "Raven"), (volva.TranslatedName, clan.clanName));
        // Raven has no jarl, so the female jarl is taken from the "Global" clan and reported
        // through the out argument.
        var jarl = Clans.GetSpecificViking(VikingTypes.jarl, VikingSex.female, out clan);
        Assert.Equal((VikingTypes.jarl, VikingSex.female, "Global"), (jarl.Type, jarl.Sex, clan.clanName));
        Clans.SetClan(0);
        Assert.All(Enumerable.Range(0, 20), i => Assert.NotEqual(VikingTypes.warrior, Clans.GetRandomViking(VikingTypes.warrior).Type));
    }

    [Fact]
    public void PicksWeighTheSexesOnlyForAnyAndFallBackToTheSideThatHasVikings()
    {
        Load(GameScenes.Menu, 3);
        ClanDefinitonsData iron = Clans.availableClans[0];

        // With maleChance at 0, a request for any sex is expected to give Iron's female warrior
        // every time.
        iron.maleChance = 0f;
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(VikingSex.female, iron.GetSpecificViking(VikingTypes.warrior, VikingSex.any).Sex));
        // Iron's archers are all male, so the any-sex pick falls back to male despite the zero
        // chance, and an explicit male request ignores the chance.
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(VikingSex.male, iron.GetSpecificViking(VikingTypes.archer, VikingSex.any).Sex));
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(VikingSex.male, iron.GetSpecificViking(VikingTypes.warrior, VikingSex.male).Sex));
        // Iron has no volva of either sex, so both lookups give null.
        Assert.Null(iron.GetSpecificViking(VikingTypes.volva, VikingSex.any));
        Assert.Null(iron.GetVikingPrefab(VikingTypes.volva, VikingSex.female));
    }
}
