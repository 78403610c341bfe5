/*
 * Applies a player's upgrade skills when a rune tile is picked, and previews the gain before the
 * pick. AddStats passes the tile's Block through FirstPick, CountMoves and MoreStats, converts it
 * to Stats, and adds the empty-rune and neighbour bonuses. It then adds the result to the profile,
 * reports the top stat to achievements and refreshes the stat icons. GetTileDescr builds the same
 * total from each skill's GetDesc, which predicts the next pick's bonus without changing any
 * counter.
 */
using MideRel;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UpgradeRunes;

namespace UpgradeRunes
{
    public class BoardSkillManager : MonoBehaviour
    {
        LobbyPlayer player;
        StatsIconsLightsUp statsIcon;

        [SerializeField]
        StatForEmptyRune statForEmptyRune = new StatForEmptyRune();
        [SerializeField]
        CountMoves countMovesSkill = new CountMoves();
        [SerializeField]
        FirstPick firstPickSkill = new FirstPick();
        [SerializeField]
        MoreStats moreStatsSkill = new MoreStats();
        [SerializeField]
        NeighbourStat neighbourStatSkill = new NeighbourStat();

        public void Init(LobbyPlayer player, StatsIconsLightsUp statsIcon)
        {
            this.player = player;
            this.statsIcon = statsIcon;
            statForEmptyRune.Init(player);
            countMovesSkill.Init(player);
            firstPickSkill.Init(player);
            moreStatsSkill.Init(player);
            neighbourStatSkill.Init(player);
        }

        /// <summary>
        /// Block is a class, so the three CalculateSkill calls raise strength on the tile's own
        /// currentBlock; FirstPick counts every call and CountMoves counts while its skill is
        /// owned.
        /// </summary>
        public void AddStats(TileScript tile)
        {
            Block block = tile.currentBlock;
            block = firstPickSkill.CalculateSkill(block);
            block = countMovesSkill.CalculateSkill(block);
            block = moreStatsSkill.CalculateSkill(block);
            MideRel.Stats gained = block.ToStats(); 
            // ToStats gives nothing for Empty runes, so owned empty-rune skills supply the gain
            // through the Stats-plus-int operator.
            if (block.type == BlockType.Empty && statForEmptyRune.PlayerHasSkill) 
                gained += block.strength + statForEmptyRune.Strength();
            gained += neighbourStatSkill.GetValue(tile);
            player.profile.stats += gained;
            // statVal ends as the largest of attack, hp, defence and spirit, so 4, 9, 7, 2 gives
            // 9, which is reported as the top stat.
            var statVal = player.profile.stats.attack > player.profile.stats.hp ? player.profile.stats.attack : player.profile.stats.hp;
            var secVal = player.profile.stats.defence > player.profile.stats.spirit ? player.profile.stats.defence : player.profile.stats.spirit;
            statVal = statVal > secVal ? statVal : secVal;
            GameProfileManager.Instance.globalProfile.achievementStats.UpdateStats(new DFVAchievements.AchievementStatsChangedArgs(DFVAchievements.AchievementReportType.TopValkyriaStat, statVal));

            statsIcon.UpdateStats(player.profile.stats);
        }

        /// <summary>
        /// Preview only: GetDesc values go into a new Block, so neither the tile nor any counter
        /// changes. A strength-2 Attack tile after four counted Attack picks, with a CountMoves
        /// value of 1, gives 2 + 1 = 3 attack plus any other bonuses.
        /// </summary>
        public string GetTileDescr(TileScript tile)
        {
            Block b = tile.currentBlock;
            int currentStrengthLevel = b.strength;
            currentStrengthLevel += firstPickSkill.GetDesc(b);
            currentStrengthLevel += countMovesSkill.GetDesc(b);
            currentStrengthLevel += moreStatsSkill.GetDesc(b);
            Block preview = new Block(0, b.type, currentStrengthLevel);
            MideRel.Stats gained = preview.ToStats();
            if (preview.type == BlockType.Empty && statForEmptyRune.PlayerHasSkill) 
                gained += preview.strength + statForEmptyRune.Strength();
            gained += neighbourStatSkill.GetValue(tile);
            statsIcon.LightUpStatIcon(gained);
            return gained.ToString();
        }

        public bool PlayerHasEmptyStatSkill
        {
            get
            {
                return statForEmptyRune.PlayerHasSkill;
            }
        }

        public void LightUpStatIcon()
        {
            statsIcon.LightUpStatIcon(new MideRel.Stats());
        }

        public void UpdateStats()
        {
            statsIcon.UpdateStats(player.profile.stats);
        }
    }

    /// <summary>
    /// Holds the player read by every skill's checks; Init must run before any skill method, since
    /// they all read player.profile.
    /// </summary>
    class SkillDescBase
    {
        protected LobbyPlayer player;

        public void Init(LobbyPlayer player)
        {
            this.player = player;
        }
    }
    [System.Serializable]
    class StatForEmptyRune : SkillDescBase
    {
        [SerializeField]
        List<SkillRuneDefinition> skills = new List<SkillRuneDefinition>();

        /// <summary>
        /// True if any owned skill name matches any definition in skills.
        /// </summary>
        public bool PlayerHasSkill
        {
            get
            {
                foreach (var i in player.profile.skills)
                    foreach (var j in skills)
                        if (j.Name == i) return true;
                return false;
            }
        }

        /// <summary>
        /// Sums the integer part of each matching definition's Effect.Value; a name matched twice
        /// counts twice.
        /// </summary>
        public int Strength()
        {
            int res = 0;
            foreach (var i in player.profile.skills)
            {
                foreach (var j in skills)
                {
                    if (j.Name == i) res += (int)j.Effect.Value;
                }
            }
            return res;
        }
    }

    [System.Serializable]
    class CountMoves : SkillDescBase
    {
        [SerializeField]
        SkillRuneDefinition skill;

        /// <summary>
        /// Picks counted per rune type while the skill is owned; all five types start at zero.
        /// </summary>
        Dictionary<BlockType, int> counts;

        public CountMoves() : base()
        {
            counts = new Dictionary<BlockType, int>();
            counts.Add(BlockType.Attack, 0);
            counts.Add(BlockType.Defence, 0);
            counts.Add(BlockType.Empty, 0);
            counts.Add(BlockType.Health, 0);
            counts.Add(BlockType.Spirit, 0);
        }

        /// <summary>
        /// Every fifth counted pick of one type gets the bonus and resets that type's counter, so
        /// after the fifth Attack pick the next one counts as 1.
        /// </summary>
        public Block CalculateSkill(Block block)
        {
            if (player.profile.skills.Contains(skill.Name))
            {
                counts[block.type]++;
                if(counts[block.type]==5)
                {
                    block.strength += (int)skill.Effect.Value;
                    counts[block.type] = 0;
                }
            }
            return block;
        }

        /// <summary>
        /// A counter at 4 means the next pick of this type is the fifth, so the preview includes
        /// the bonus.
        /// </summary>
        public int GetDesc(Block block)
        {
            if(player.profile.skills.Contains(skill.Name) && counts[block.type] == 4)
            {
                return (int)skill.Effect.Value;
            }
            return 0;
        }
    }

    [System.Serializable]
    class FirstPick : SkillDescBase
    {
        /// <summary>
        /// Counts every CalculateSkill call for this object's lifetime and never resets.
        /// </summary>
        int count = 0;
        [SerializeField]
        List<SkillRuneDefinition> skills = new List<SkillRuneDefinition>();

        /// <summary>
        /// Sums Effect.Value of every listed skill the player owns.
        /// </summary>
        int GetStrength()
        {
            int res = 0;
            foreach (var i in skills)
            {
                if (player.profile.skills.Contains(i.Name))
                {
                    res += (int)i.Effect.Value;
                }
            }
            return res;
        }

        /// <summary>
        /// Only the first call gets the bonus, even if the player owns none of the skills at that
        /// moment.
        /// </summary>
        public Block CalculateSkill(Block block)
        {
            count++;
            if(count == 1)
            {
                block.strength += GetStrength();
            }
            return block;
        }

        /// <summary>
        /// Nonzero only before the first pick has been made.
        /// </summary>
        public int GetDesc(Block block)
        {
            if(count == 0)
            {
                return GetStrength();
            }
            return 0;
        }
    }

    [System.Serializable]
    class MoreStats : SkillDescBase
    {
        [SerializeField]
        SkillRuneDefinition skill;

        /// <summary>
        /// Rounds the profile-based effect up, so 2.3 becomes 3, and applies it on every pick while
        /// the skill is owned.
        /// </summary>
        public Block CalculateSkill(Block block)
        {
            if (player.profile.skills.Contains(skill.Name))
            {
                block.strength += Mathf.CeilToInt(skill.Effect.GetValue(player.profile));
            }
            return block;
        }

        public int GetDesc(Block block)
        {
            if (player.profile.skills.Contains(skill.Name))
            {
                return Mathf.CeilToInt(skill.Effect.GetValue(player.profile));
            }
            return 0;
        }
    }

    [System.Serializable]
    class NeighbourStat : SkillDescBase
    {
        [SerializeField]
        SkillRuneDefinition skill;

        /// <summary>
        /// Each neighbour type adds a block of the skill's strength, so two Attack neighbours with
        /// value 1 add 2 attack; Empty neighbours add nothing through ToStats.
        /// </summary>
        public MideRel.Stats GetValue(TileScript tile)
        {
            MideRel.Stats stats = new MideRel.Stats();
            if (player.profile.skills.Contains(skill.Name))
            {
                foreach(var i in tile.neighbours)
                {
                    stats += new Block(0, i, (int)skill.Effect.Value).ToStats();
                }
            }
            return stats;
        }
    }
}
