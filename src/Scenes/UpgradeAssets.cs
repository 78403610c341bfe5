/*
 * Builds the upgrade screen's data. Skills creates a SkillRuneData and fills it through Skill,
 * which registers each definition and returns it so later skills can list it as a prerequisite.
 * BoardSkills looks five of those skills up again by name and hands them to a BoardSkillManager.
 * Resources builds the ItemsTypeResources object around the same SkillRuneData. Skills must
 * therefore run first, and the names used in BoardSkills must match the ones created in Skills.
 */
using System.Collections.Generic;
using UnityEngine;
using UpgradeRunes;

namespace Scenes
{
    /// <summary>
    /// The upgrade screen's assets: the skill data (skills of every description type, some needing
    /// others first), the board-skill definitions that name the board skills, and the scene's
    /// ItemsTypeResources with its rune images, screen texts and event sounds.
    /// </summary>
    public static class UpgradeAssets
    {
        public static SkillRuneData Skills()
        {
            var data = ScriptableObject.CreateInstance<SkillRuneData>();
            data.name = "SkillRuneData";
            var board = SkillCategory.Board;
            var valkyrie = SkillCategory.Valkyrie;
            // Board skills use the two selection-screen triggers, one-time or continuous. The
            // valkyrie and viking skills use hit, attack, interval or passive triggers.
            var oneTime = EffectTriggerType.SelectionScreenOneTime;
            var passive = EffectTriggerType.SelectionScreenContinous;
            // Skills that serve as prerequisites are kept in locals and created before the skills
            // that name them: firstPick before moreStats; countMoves before neighbourStat and
            // moreOffers; criticalHit and dodge before stun; secondWind before lifeSteal; and
            // criticalHit before fury.
            var firstPick = Skill(data, "firstPick", board, passive, SkillDescriptionType.Value, 0, 5);
            var countMoves = Skill(data, "countMoves", board, passive, SkillDescriptionType.Value, 0, 5);
            Skill(data, "emptyRune", board, passive, SkillDescriptionType.Value, 0, 2);
            // Some effects set one more field on the returned definition, such as a 0.1
            // SpiritValueRatio here or one board step on extraMoves.
            Skill(data, "moreStats", board, passive, SkillDescriptionType.Value, 0, 2, firstPick).Effect.SpiritValueRatio = 0.1f;
            Skill(data, "neighbourStat", board, passive, SkillDescriptionType.Value, 0, 1, countMoves);
            Skill(data, "extraMoves", board, oneTime, SkillDescriptionType.None, 0, 0).Effect.Stats.boardSteps = 1;
            Skill(data, "moreOffers", board, oneTime, SkillDescriptionType.None, 0, 0, countMoves).Effect.Stats.additionalSkills = 1;
            // Chance and value are passed by position. secondWind has chance 0.2 and value 0,
            // while criticalHit has chance 0.25 and value 10.
            var secondWind = Skill(data, "secondWind", valkyrie, EffectTriggerType.OnBeingHit, SkillDescriptionType.Chance, 0.2f, 0);
            secondWind.Effect.SpiritChanceRatio = 0.01f;
            var dodge = Skill(data, "dodge", valkyrie, EffectTriggerType.OnBeingHit, SkillDescriptionType.Chance, 0.15f, 0);
            var criticalHit = Skill(data, "criticalHit", valkyrie, EffectTriggerType.OnHit, SkillDescriptionType.ChanceValue, 0.25f, 10);
            Skill(data, "stun", valkyrie, EffectTriggerType.OnHit, SkillDescriptionType.ChanceValue, 0.1f, 2, criticalHit, dodge);
            Skill(data, "cleave", valkyrie, EffectTriggerType.OnAttack, SkillDescriptionType.ValueChance, 0.3f, 5);
            Skill(data, "rally", SkillCategory.Viking, EffectTriggerType.Interval, SkillDescriptionType.ValueChance, 0.5f, 1).Effect.VikingLevelValueRatio = 1;
            Skill(data, "lifeSteal", valkyrie, EffectTriggerType.OnHit, SkillDescriptionType.ValuePercent, 0, 0.1f, secondWind);
            Skill(data, "gloryHunter", valkyrie, EffectTriggerType.GlobalPassive, SkillDescriptionType.ValuePercent, 0, 0.25f);
            Skill(data, "fury", valkyrie, EffectTriggerType.PlayerPassive, SkillDescriptionType.ValuePercentMinusOne, 0, 1.3f, criticalHit);
            Skill(data, "shieldWall", SkillCategory.Viking, EffectTriggerType.OnBeingHit, SkillDescriptionType.ValuePercentMinusOne, 0, 1.1f).Effect.VikingLevelValueRatio = 0.05f;
            return data;
        }

        /// <summary>
        /// The name feeds the asset name, Name, both localization keys and both sprites. For
        /// example, "dodge" gives "skills.dodge.name", "skills.dodge.description", "skill dodge"
        /// and "rune dodge".
        /// </summary>
        static SkillRuneDefinition Skill(SkillRuneData data, string name, SkillCategory category, EffectTriggerType trigger, SkillDescriptionType type, float chance, float value, params SkillRuneDefinition[] prerequests)
        {
            var skill = ScriptableObject.CreateInstance<SkillRuneDefinition>();
            skill.name = skill.Name = name;
            skill.DisplayName = "skills." + name + ".name";
            skill.Description = "skills." + name + ".description";
            skill.SkillCategory = category;
            skill.SkillDescriptionType = type;
            skill.Effect.EffectTriggerType = trigger;
            skill.Effect.Chance = chance;
            skill.Effect.Value = value;
            skill.Image = Sprite.Create("skill " + name);
            skill.RuneIcon = Sprite.Create("rune " + name);
            // An empty params list leaves Prerequests as it was.
            skill.Prerequests.AddRange(prerequests);
            // Adding the skill to data before returning it is what lets GetRuneByName in
            // BoardSkills find it later.
            data.Add(skill);
            return skill;
        }

        /// <summary>Names the board skills in a board's BoardSkillManager.</summary>
        public static void BoardSkills(BoardSkillManager manager, SkillRuneData skills)
        {
            // StatForEmptyRune and FirstPick take their skill in a list field named skills.
            // CountMoves, MoreStats and NeighbourStat take a single field named skill.
            var empty = new StatForEmptyRune();
            LocalizationAssets.SetField(empty, "skills", new List<SkillRuneDefinition> { skills.GetRuneByName("emptyRune") });
            var first = new FirstPick();
            LocalizationAssets.SetField(first, "skills", new List<SkillRuneDefinition> { skills.GetRuneByName("firstPick") });
            var count = new CountMoves();
            LocalizationAssets.SetField(count, "skill", skills.GetRuneByName("countMoves"));
            var more = new MoreStats();
            LocalizationAssets.SetField(more, "skill", skills.GetRuneByName("moreStats"));
            var neighbour = new NeighbourStat();
            LocalizationAssets.SetField(neighbour, "skill", skills.GetRuneByName("neighbourStat"));
            // The five objects are written into the manager's fields by name, so these strings
            // must match BoardSkillManager's field names.
            LocalizationAssets.SetField(manager, "statForEmptyRune", empty);
            LocalizationAssets.SetField(manager, "firstPickSkill", first);
            LocalizationAssets.SetField(manager, "countMovesSkill", count);
            LocalizationAssets.SetField(manager, "moreStatsSkill", more);
            LocalizationAssets.SetField(manager, "neighbourStatSkill", neighbour);
        }

        public static ItemsTypeResources Resources(SkillRuneData skills)
        {
            var resources = new GameObject("ItemsTypeResources").AddComponent<ItemsTypeResources>();
            resources.skillsDefinition = skills;
            resources.lightning = Rune("Lightning");
            resources.ImageForGloryEmptySpace = Rune("Glory");
            // Each screen text is a key under this prefix, for example
            // "menu.upgrade_screen.hint.confirm".
            const string hint = "menu.upgrade_screen.hint.";
            resources.confirmationMessageBox = hint + "confirm";
            resources.startingHint = hint + "start";
            resources.changeTabHint = hint + "changeTab";
            resources.movesLeft = hint + "movesLeft";
            resources.newSkillHint = hint + "newSkill";
            resources.waitForOtherPlayers = hint + "waitForOthers";
            resources.pressStart = hint + "pressStart";
            // A format string whose {0} is wrapped in bold rich-text tags.
            resources.rtTagForSkillTitle = "<b>{0}</b>";
            // Every BlockType value gets an idle prefab and a chosen prefab, for example "Rune
            // Empty" and "Rune Empty chosen". Only the chosen prefab for Empty gets a Dust child
            // with a ParticleSystem.
            foreach (BlockType type in System.Enum.GetValues(typeof(BlockType)))
            {
                var chosen = Rune("Rune " + type + " chosen");
                if (type == BlockType.Empty)
                {
                    UpgradeScene.Child(chosen.transform, "Dust").AddComponent<ParticleSystem>();
                }
                resources.availableRunes.Add(new RunesImageType { type = type, RuneIdle = Rune("Rune " + type), RuneChosen = chosen });
            }
            // These are the same four events as the per-board sound objects in UpgradeScene. Each
            // clip is named from its event, for example "board RuneForged".
            foreach (var ev in new[] { RuneBoardEvents.RuneForged, RuneBoardEvents.EmptyForged, RuneBoardEvents.BoardCompleted, RuneBoardEvents.TabSwitched })
            {
                resources.sounds.Add(new SoundsToEventAutoAttache { eventType = ev, clip = AudioClip.Create("board " + ev, 0.5f), Volume = new Range(0.8f, 1f), Pitch = new Range(0.9f, 1.1f) });
            }
            return resources;
        }

        /// <summary>A rune image prefab: a sprite at its root.</summary>
        static GameObject Rune(string name)
        {
            // The prefab and its sprite share one name.
            var prefab = EngineLoop.CreatePrefab(name);
            prefab.AddComponent<SpriteRenderer>().sprite = Sprite.Create(name);
            return prefab;
        }
    }
}
