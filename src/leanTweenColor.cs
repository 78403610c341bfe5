/*
 * Tweens the colour of colorObj toward colorTo with LeanTween, on enable or when the event action
 * fires. A target with a RectTransform gets a UI colour or text-colour tween. Otherwise the
 * target's SpriteRenderer is tweened: it is shown first if it starts fully transparent and hidden
 * at completion if it ends that way.
 */
using UnityEngine;
using TMPro;

public class LeanTweenColor : LeanTweenExtBase
{
    public Color colorTo;
    public float time;
    public LeanTweenType tweenType;
    public GameObject colorObj;
    public bool changeTextColor;

    private SpriteRenderer _sprite;

    public void OnEnable()
    {
        if (useAtStart) TweenColor();
    }

    private void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
    }

    protected override void Act(EventActionArgs args = null)
    {
        TweenColor();
    }

    public LTDescr TweenColor()
    {
        RectTransform rect = colorObj.GetComponent<RectTransform>();
        if (rect != null)
        {
            if (changeTextColor)
            {
                return LeanTween.textColor(rect, colorTo, time)
                                .setIgnoreTimeScale(UseUnscaledTime)
                                .setEase(tweenType);
            }
            else
            {
                return LeanTween.color(rect, colorTo, time)
                                .setIgnoreTimeScale(UseUnscaledTime)
                                .setEase(tweenType);
            }
        }
        else if (changeTextColor)
        {
            // A text-colour tween needs a RectTransform, so this case only logs an error and
            // returns null.
            Debug.LogError("nie znaleziono rect transform dla zmiany koloru w tweenie");
        }
        else
        {
            // Replaces the renderer cached in Awake with colorObj's, which OnCompleteSprite then
            // checks.
            _sprite = colorObj.GetComponent<SpriteRenderer>();
            if (Mathf.Approximately(_sprite.color.a, 0))
            {
                _sprite.enabled = true;
            }
            return LeanTween.color(colorObj, colorTo, time)
                             .setIgnoreTimeScale(UseUnscaledTime)
                             .setEase(tweenType)
                             .setOnComplete(OnCompleteSprite);
        }

        return null;
    }

    void OnCompleteSprite()
    {
        // Approximately absorbs float error when deciding whether the tween ended fully
        // transparent.
        if (Mathf.Approximately(_sprite.color.a, 0))
        {
            _sprite.enabled = false;
        }
    }
}
