/*
 * Moves a RectTransform from a fixed start to target with LeanTween, on enable or through the
 * event action.
 */
using UnityEngine;

public class LeanTweenPositionCanvas : LeanTweenExtBase
{
    public Vector3 from;
    public Vector3 target;
    public float time;
    public LeanTweenType tweenType;

    public void OnEnable()
    {
        if (useAtStart) TweenPosition();
    }

    protected override void Act(EventActionArgs args = null)
    {
        TweenPosition();
    }

    public void TweenPosition()
    {
        RectTransform rectTransform = null;
        // Uses the override object's RectTransform when one is set, otherwise this object's own.
        if (GameObject != null) rectTransform = GameObject.GetComponent<RectTransform>();
        else rectTransform = gameObject.GetComponent<RectTransform>();

        // setFrom makes each run restart at from, whatever the current position.
        LeanTween.move(rectTransform, target, time)
                        .setIgnoreTimeScale(UseUnscaledTime)
                        .setEase(tweenType)
                        .setFrom(from);
    }
}
