/*
 * Asset holding a plain list of story status name strings.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "StoryStatusesData", menuName = "Story/StoryStatuses")]
public class StoryStatusesData : ScriptableObject
{
    public List<string> StoryStatuses;
}
