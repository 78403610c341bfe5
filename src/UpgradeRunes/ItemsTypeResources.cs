/*
 * Scene-wide lookup for the rune board's prefabs, sounds and hint texts, reached through a static
 * Instance set in Awake. RunesImageType pairs each BlockType with idle and chosen prefabs, and
 * SoundsToEventAutoAttache pairs each board event with a clip and volume and pitch ranges.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UpgradeRunes
{
    [System.Serializable]
    public class RunesImageType
    {
        public BlockType type;
        public GameObject RuneIdle;
        public GameObject RuneChosen;
    }

    [System.Serializable]
    public class SoundsToEventAutoAttache
    {
        public RuneBoardEvents eventType;
        public AudioClip clip;
        public Range Volume;
        public Range Pitch;
    }

    public class ItemsTypeResources : MonoBehaviour
    {
        /// <summary>
        /// Set by the last instance to run Awake; null until then.
        /// </summary>
        public static ItemsTypeResources Instance { get; private set; }
        public GameObject lightning;
        public SkillRuneData skillsDefinition;
        /// <summary>
        /// BoardManager passes these strings through LocalizationDictionary before showing them.
        /// </summary>
        [Header("Texts in this screen")]
        [TextArea(2, 10)]
        public string confirmationMessageBox = string.Empty;
        [TextArea(1, 10)]
        public string startingHint = string.Empty;
        [TextArea(1, 10)]
        public string changeTabHint = string.Empty;
        [TextArea(2, 10)]
        public string movesLeft = string.Empty;
        [TextArea(1, 10)]
        public string newSkillHint = string.Empty;
        [TextArea(1, 10)]
        public string waitForOtherPlayers = string.Empty;
        [TextArea(1, 10)]
        public string pressStart = string.Empty;
        [TextArea(1, 10)]
        public string rtTagForSkillTitle = string.Empty;
        public GameObject ImageForGloryEmptySpace;
        public List<RunesImageType> availableRunes;
        public List<SoundsToEventAutoAttache> sounds = new List<SoundsToEventAutoAttache>();

        private void Awake()
        {
            Instance = this;
        }
        /// <summary>
        /// Returns the first matching entry's prefab, or null when no entry has this type.
        /// </summary>
        public GameObject GetImageForRuneType(BlockType type, bool chosen = false, int strength = 1)
        {
            foreach (var i in availableRunes)
            {
                if (i.type == type)
                {
                    if (!chosen)
                        return i.RuneIdle;
                    else return i.RuneChosen;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first entry for the event; when none exists it logs an error and returns
        /// null, so callers must check.
        /// </summary>
        public SoundsToEventAutoAttache GetClipForEvent(RuneBoardEvents ev)
        {
            foreach (var i in sounds)
                if (i.eventType == ev)
                    return i;
            Debug.LogError("Audio clip not found");
            return null;
        }
    }
}
