/*
 * Decides whether a cutscene may play for a game profile by counting the profile's story statuses
 * that appear in a serialized requirement list, with StatusesContains checking the current level
 * class, and comparing that count with a configured number.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
class CutsceneRequierements
{
    [SerializeField]
    int numberOfCompleted;
    [SerializeField, Tooltip("Current level class can't be in completed story tags and is required to be in statuses field below")]
    bool hardTiedToLevelClass = true;
    [SerializeField]
    List<StoryStatus> statuses = new List<StoryStatus>();

    public bool IsMet(MideRel.GameProfile gameProfile)
    {
        if (numberOfCompleted == 0 && statuses.Count == 0)
            return true;

        int numberOfMetStatuses = 0;
        if (hardTiedToLevelClass)
        {
            if (!StatusesContains(gameProfile.currentLevelClass))
                return false;

            if (gameProfile.storyStatuses.Contains(gameProfile.currentLevelClass))
                return false;
        }

        // Each profile key adds at most one, however many entries it matches.
        foreach (string key in gameProfile.storyStatuses)
        {
            foreach (StoryStatus status in statuses)
            {
                if (key == status)
                {
                    numberOfMetStatuses += 1;
                    break;
                }
            }
        }

        // The count must match exactly, not reach a minimum: with hardTiedToLevelClass off,
        // numberOfCompleted 2 and statuses A, B, C, profile statuses A, C, D pass (2) but A, B, C
        // fail (3).
        if (numberOfMetStatuses == numberOfCompleted)
            return true;

        return false;
    }

    bool StatusesContains(string input)
    {
        bool answer = false;

        foreach (StoryStatus status in statuses)
        {
            if (status == input)
                answer = true;
        }

        return answer;
    }
}
