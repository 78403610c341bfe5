/*
 * Scales an object from from to scaleTo with LeanTween, on enable or when its event action fires.
 */
using UnityEngine;

public class LeanTweenScale : LeanTweenExtBase
{
    public Vector3 from;
    public Vector3 scaleTo;
    public float time;
    public LeanTweenType tweenType;

    public void OnEnable()
    {
        // This runs even when useAtStart is off. It sets this object's scale, not the override's.
        transform.localScale = from;

        if (useAtStart) TweenScale();
    }

    protected override void Act(EventActionArgs args = null)
    {
        TweenScale();
    }

    public void TweenScale()
    {
        GameObject gameObject;
        if (GameObject != null) gameObject = GameObject;
        else gameObject = this.gameObject;

        LeanTween.scale(gameObject, scaleTo, time)
                 .setIgnoreTimeScale(UseUnscaledTime)
                 .setEase(tweenType)
                 .setFrom(from);
    }
}
