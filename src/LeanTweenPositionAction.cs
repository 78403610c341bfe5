/*
 * Moves a GameObject along a Bezier path with LeanTween, either on enable or when its event action
 * fires, and draws that path as gizmos in the editor. The path array holds four points for each
 * curve segment.
 */
using UnityEngine;

public class LeanTweenPositionAction : LeanTweenExtBase
{
    public Vector3[] path;
    public float time;
    public LeanTweenType tweenType;
    public bool useLocalPosition = true;

    public void OnEnable()
    {
        if (useAtStart) TweenPosition();
    }

    protected override void Act(EventActionArgs args = null)
    {
        TweenPosition();
    }

    public void OnDrawGizmos()
    {
        // Each segment takes four consecutive entries, and a trailing group shorter than four is
        // skipped; the middle two entries are handed over as indices 2 then 1.
        for (int i = 0; i < path.Length; i += 4)
        {
            if (path.Length >= i + 4)
            {
                if (!useLocalPosition)
                {
                    LeanTween.drawBezierPath(path[i], path[i + 2], path[i + 1], path[i + 3], 0f);
                }
                else
                {
                    // In local mode the preview offsets every point by the current localPosition.
                    Vector3 pos = transform.localPosition;
                    LeanTween.drawBezierPath(pos + path[i], pos + path[i + 2], pos + path[i + 1], pos + path[i + 3], 0f);
                }
            }
        }
    }



    public void TweenPosition()
    {
        GameObject gameObject;
        // When the inherited GameObject field is set, the tween runs on that object instead of
        // this one.
        if (GameObject != null) gameObject = GameObject;
        else gameObject = this.gameObject;

        if (!useLocalPosition) LeanTween.move(gameObject, path, time)
                                        .setIgnoreTimeScale(UseUnscaledTime)
                                        .setEase(tweenType);
        else LeanTween.moveLocal(gameObject, path, time)
                        .setIgnoreTimeScale(UseUnscaledTime)
                        .setEase(tweenType);
    }

}
