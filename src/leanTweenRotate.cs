/*
 * Rotates an object to rotateTo with LeanTween, in world or local space, on enable or through the
 * event action. Each run starts from the from angles.
 */
using UnityEngine;

public class LeanTweenRotate : LeanTweenExtBase
{
    public Vector3 from;
    public Vector3 rotateTo;
    public float time;
    public LeanTweenType tweenType;
    public bool useLocalRotation = true;

    public void OnEnable()
    {
        if (useAtStart) TweenRotate();
    }

    protected override void Act(EventActionArgs args = null)
    {
        TweenRotate();
    }

    public void TweenRotate()
    {
        GameObject gameObject;
        if (GameObject != null) gameObject = GameObject;
        else gameObject = this.gameObject;

        // Both branches call setFrom, so the rotation restarts at from rather than at the object's
        // current angles.
        if (!useLocalRotation)
        {
            LeanTween.rotate(gameObject, rotateTo, time)
                     .setIgnoreTimeScale(UseUnscaledTime)
                     .setEase(tweenType)
                     .setFrom(from);
        }
        else
        {
            LeanTween.rotateLocal(gameObject, rotateTo, time)
                     .setIgnoreTimeScale(UseUnscaledTime)
                     .setEase(tweenType)
                     .setFrom(from);
        }
    }

}
