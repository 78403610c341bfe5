/*
 * Cutscene asset holding a scene, the timing at which it applies, a story status and a set of
 * requirements checked against a game profile.
 */
using MideRel;
using UnityEngine;

[CreateAssetMenu(fileName = "Cutscene", menuName = "RoguliteWorld/Cutscene")]
public class LevelCutscene : ScriptableObject
{
    public string title;
    public SceneField cutscene;

    public CutsceneTiming cutsceneTiming;

    public StoryStatus storyAddAfterCutscene;

    [SerializeField]
    CutsceneRequierements cutsceneRequierements = new CutsceneRequierements();

    /// <summary>
    /// A cutscene qualifies only at its own timing, and only while its story status is empty or not
    /// yet in the profile; then the requirements decide. Once the profile contains that status,
    /// this returns false whatever the requirements say.
    /// </summary>
    public bool MetRequierements(GameProfile gameProfile, CutsceneTiming timing)
    {
        if (timing != cutsceneTiming)
            return false;

        bool result = false;
        if(string.IsNullOrEmpty(this.storyAddAfterCutscene) || !gameProfile.storyStatuses.Contains(this.storyAddAfterCutscene))
        {
            result = this.cutsceneRequierements.IsMet(gameProfile);
        }

        return result;
    }
}
