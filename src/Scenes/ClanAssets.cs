/*
 * Builds the clan data in code and places it on a ClanManager prefab. Build makes one leveling
 * table, then fourteen vikings from it (seven types times two sexes), then the clans, which the
 * local Clan function assembles from the filled vikings dictionary, so the clans must come after
 * the vikings. Three clans go into the manager's list and a fourth, holding every viking, becomes
 * its fallback clan. The prefab is handed to a new EnsureClanManagerExists object in the scene
 * that is active when Build runs.
 */
using System.Collections.Generic;
using System.Linq;
using ClansTools;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The ClanManager prefab behind the Menu's EnsureClanManagerExists: three clans, a fallback clan
    /// with every viking, the vikings and the leveling data they share. The first clan is named Iron:
    /// a new global profile unlocks and selects a clan by that name.
    /// </summary>
    public static class ClanAssets
    {
        public static void Build()
        {
            var leveling = ScriptableObject.CreateInstance<LevelingData>();
            leveling.name = "VikingLevelingData";
            // Levels is not public, so SetField writes it by reflection; the name must match the
            // field exactly.
            LocalizationAssets.SetField(leveling, "Levels", new List<LevelDefinition>
            {
                new LevelDefinition { ExpToGainNextLevel = 100 },
                new LevelDefinition { ExpToGainNextLevel = 250, BonusAtk = 1, BonusHP = 1 },
                new LevelDefinition { ExpToGainNextLevel = 500, BonusDef = 1, BonusSpirit = 1, BonusStamina = 1 }
            });
            // Index 1 of the leveling data gets one change: turning on the axe attachment in the
            // axe slot.
            leveling[1].OnLevelGained.Add(new AttachmentChangeDefinition { SlotName = "axe", AttachmentName = "axe", Action = AttachmentChngeAction.TurnOn });

            // Keyed by (type, sex) so clans share one definition per viking; all fourteen pairs
            // are filled before any clan is made.
            var vikings = new Dictionary<(VikingTypes, VikingSex), VikingDefinition>();
            foreach (VikingTypes type in new[] { VikingTypes.archer, VikingTypes.warrior, VikingTypes.barbarian, VikingTypes.thrall, VikingTypes.jarl, VikingTypes.skald, VikingTypes.volva })
            {
                foreach (VikingSex sex in new[] { VikingSex.male, VikingSex.female })
                {
                    vikings[(type, sex)] = Viking(type, sex, leveling);
                }
            }

            // Every member pair must be one of the fourteen keys, else the lookup throws
            // KeyNotFoundException.
            ClanDefinitonsData Clan(string name, string key, int price, params (VikingTypes, VikingSex)[] members)
            {
                var clan = ScriptableObject.CreateInstance<ClanDefinitonsData>();
                clan.name = clan.clanName = name;
                // Keys derive from the prefix, so "clans.raven" gives clans.raven.name and
                // clans.raven.description.
                LocalizationAssets.SetField(clan, "clanTranslateKey", key + ".name");
                LocalizationAssets.SetField(clan, "clanDescriptionKey", key + ".description");
                clan.image = Sprite.Create("clan " + name);
                clan.unlockPrice = price;
                foreach (var member in members)
                {
                    // Clans hold the same definition objects as the dictionary, so Iron and the
                    // fallback clan share, for instance, the one male warrior.
                    clan.Vikings.Add(vikings[member]);
                }
                return clan;
            }

            var manager = EngineLoop.CreatePrefab("ClanManager").AddComponent<ClanManager>();
            // The array's order is the clans' order; Iron, at index 0 and price 0, is also set as
            // the current clan below.
            manager.availableClans = new[]
            {
                Clan("Iron", "clans.bear", 0, (VikingTypes.warrior, VikingSex.male), (VikingTypes.warrior, VikingSex.female), (VikingTypes.archer, VikingSex.male), (VikingTypes.barbarian, VikingSex.male)),
                Clan("Raven", "clans.raven", 30, (VikingTypes.archer, VikingSex.female), (VikingTypes.skald, VikingSex.male), (VikingTypes.volva, VikingSex.female)),
                Clan("Wolf", "clans.wolf", 50, (VikingTypes.thrall, VikingSex.male), (VikingTypes.jarl, VikingSex.male), (VikingTypes.barbarian, VikingSex.female))
            };
            LocalizationAssets.SetField(manager, "_currentClan", manager.availableClans[0]);
            LocalizationAssets.SetField(manager, "_fallbackGlobalClan", Clan("Global", "clans.bear", 0, vikings.Keys.ToArray()));
            manager.VikingSlotsToColor = new List<string> { "body" };
            new GameObject("EnsureClanManagerExists").AddComponent<EnsureClanManagerExists>().prefab = manager.gameObject;
        }

        static VikingDefinition Viking(VikingTypes type, VikingSex sex, LevelingData leveling)
        {
            var viking = ScriptableObject.CreateInstance<VikingDefinition>();
            // Enum names form the asset name, so a male warrior is "warrior male" with sprites
            // "icon warrior male" and "avatar warrior male".
            viking.name = type + " " + sex;
            LocalizationAssets.SetField(viking, "_name", type.ToString());
            LocalizationAssets.SetField(viking, "_type", type);
            LocalizationAssets.SetField(viking, "_sex", sex);
            LocalizationAssets.SetField(viking, "_walkAnim", "walk");
            LocalizationAssets.SetField(viking, "_translatedName", "vikings." + type + ".name");
            LocalizationAssets.SetField(viking, "_descriptionKey", "vikings." + type + ".description");
            LocalizationAssets.SetField(viking, "_levelingData", leveling);
            LocalizationAssets.SetField(viking, "_icon", Sprite.Create("icon " + viking.name));
            LocalizationAssets.SetField(viking, "_avatar", Sprite.Create("avatar " + viking.name));
            return viking;
        }
    }
}
