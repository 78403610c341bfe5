/*
 * Tweens a sprite or UI Image from colorFrom toward colorTo with LeanTween, starting on enable or
 * when its event action fires.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class LeanTweenColorFromTo : LeanTweenExtBase
{
    public Color colorFrom;
    public Color colorTo;
    public float time;
    public LeanTweenType tweenType;
    public bool changeTextColor;

    public Image colorObject;
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Snaps to colorFrom before tweening. The Image is used only when no sprite renderer is set.
    /// </summary>
    public void OnEnable()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.color = colorFrom;
        }
        else
        {
            colorObject.color = colorFrom;
        }

        if (useAtStart) TweenColor();
    }

    protected override void Act(EventActionArgs args = null)
    {
        TweenColor();
    }

    public LTDescr TweenColor()
    {
        // The target follows the same priority as in OnEnable. A run started through Act begins
        // from the current colour, since only OnEnable snaps to colorFrom.
        GameObject gameObject = spriteRenderer != null ? spriteRenderer.gameObject : null;
        if (gameObject == null) gameObject = colorObject.gameObject;

        // The inherited GameObject override is not used here.
        return LeanTween.color(gameObject, colorTo, time)
                        .setIgnoreTimeScale(UseUnscaledTime)
                        .setEase(tweenType);
    }
}
