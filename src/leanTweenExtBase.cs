/*
 * Base for the LeanTween components, holding shared timing, target-override and auto-start
 * settings, with an empty default Act.
 */
using UnityEngine;

public class LeanTweenExtBase : EventAction
{
    public bool UseUnscaledTime;
    public GameObject GameObject;

    [Header("Default Definition")] public bool useAtStart = true;

    protected override void Act(EventActionArgs args = null)
    {
    }
}
