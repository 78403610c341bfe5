/*
 * Moves an object from from to to with LeanTween, in world or local space. It records the tween id
 * so that OnDisable can cancel the tween and put the position back to from.
 */
using UnityEngine;

public class LeanTweenPositionFromTo : LeanTweenExtBase
{
    public Vector3 from;
    public Vector3 to;


    public float time;
    public LeanTweenType tweenType;

    public bool useLocalPosition = true;
    public bool ResetOnDisable = true;
    public bool CancelOnDisable = true;

    private int _uniqueId = -1;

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
        GameObject gameObject;
        if (GameObject != null) gameObject = GameObject;
        else gameObject = this.gameObject;

        if (!useLocalPosition)
        {
            // This snaps this component's own transform to from before the tween starts on the
            // chosen target.
            transform.position = from;

            // The stored id lets OnDisable cancel exactly this tween; -1 means none is recorded.
            _uniqueId = LeanTween.move(gameObject, to, time)
                                 .setIgnoreTimeScale(UseUnscaledTime)
                                 .setEase(tweenType)
                                 .uniqueId;
        }
        else
        {
            transform.localPosition = from;

            _uniqueId = LeanTween.moveLocal(gameObject, to, time)
                                 .setIgnoreTimeScale(UseUnscaledTime)
                                 .setEase(tweenType)
                                 .uniqueId;
        }
    }

    public void OnDisable()
    {
        if (CancelOnDisable && _uniqueId != -1)
        {
            // Cancels on the same object the tween was started on, without firing its completion
            // callback.
            LeanTween.cancel(GameObject != null ? GameObject : gameObject, _uniqueId, false);
            _uniqueId = -1;
        }

        // The reset also runs when no tween was cancelled.
        if (ResetOnDisable)
        {
            if (!useLocalPosition)
            {
                transform.position = from;
            }
            else
            {
                transform.localPosition = from;
            }
        }
    }
}
