/*
 * Fades a TextMeshPro's colour from colorFrom to colorTo by driving a LeanTween value tween whose
 * updates write the colour to the text.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class LeanTweenTextMeshColorFromTo : LeanTweenExtBase
{
    public Color colorFrom;
    public Color colorTo;
    public float time;
    public LeanTweenType tweenType;
    public TextMeshPro textMeshPro;

    Action<Color> SetMeshColorAction;

    public void Awake()
    {
        // Built once, so every tween reuses the same delegate rather than allocating one per call.
        SetMeshColorAction = new Action<Color>(SetMeshColor);
    }

    void SetMeshColor(Color color) => textMeshPro.color = color;

    public void OnEnable()
    {
        textMeshPro.color = colorFrom;

        if (useAtStart) TweenColor();
    }

    protected override void Act(EventActionArgs args = null)
    {
        TweenColor();
    }

    public LTDescr TweenColor()
    {
        // The value tween runs on this object, not on the override GameObject.
        return LeanTween.valueNoSpriteRenderer(gameObject, colorFrom, colorTo, time)
                         .setIgnoreTimeScale(UseUnscaledTime)
                         .setEase(tweenType)
                         .setOnUpdate(SetMeshColorAction);
    }
}
