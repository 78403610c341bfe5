/*
 * Builds one of each tween action on its own object, each with a 0.5 s duration, and checks that
 * each one reaches its target, either on enable with useAtStart or after Invoke. BuildActions
 * returns them in a fixed order that AssertAtTargets reads by index, so the two must stay in step
 * when an action is added.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The LeanTween* actions as a scene holds them: each tweens its target on enable when useAtStart
/// is set, or when its EventAction is invoked.
/// </summary>
public class TweenActionTests : GameTest
{
    /// <summary>
    /// The extra component types are passed to the GameObject constructor so they exist before the
    /// action is added.
    /// </summary>
    private static T Add<T>(string name, bool atStart, params System.Type[] with) where T : LeanTweenExtBase
    {
        var go = new GameObject(name, with);
        var action = go.AddComponent<T>();
        action.useAtStart = atStart;
        return action;
    }

    private static List<LeanTweenExtBase> BuildActions(bool atStart)
    {
        var actions = new List<LeanTweenExtBase>();
        EngineLoop.Build(() =>
        {
            var path = Add<LeanTweenPositionAction>("Path", atStart);
            // The action must end at the last path point, (2, 0, 0).
            path.path = new[] { Vector3.zero, new Vector3(0, 1, 0), new Vector3(1, 1, 0), new Vector3(2, 0, 0) };
            path.time = 0.5f;
            var canvas = Add<LeanTweenPositionCanvas>("Canvas", atStart, typeof(RectTransform));
            canvas.target = new Vector3(10, 20, 0);
            canvas.time = 0.5f;
            var fromTo = Add<LeanTweenPositionFromTo>("FromTo", atStart);
            fromTo.to = new Vector3(0, 3, 0);
            fromTo.time = 0.5f;
            var rotate = Add<LeanTweenRotate>("Rotate", atStart);
            rotate.rotateTo = new Vector3(0, 0, 90);
            rotate.time = 0.5f;
            var scale = Add<LeanTweenScale>("Scale", atStart);
            scale.scaleTo = new Vector3(2, 2, 2);
            scale.time = 0.5f;
            var color = Add<LeanTweenColorFromTo>("Color", atStart, typeof(SpriteRenderer));
            color.spriteRenderer = color.GetComponent<SpriteRenderer>();
            color.colorFrom = Color.black;
            color.colorTo = Color.red;
            color.time = 0.5f;
            var mesh = Add<LeanTweenTextMeshColorFromTo>("Mesh", atStart, typeof(TextMeshPro));
            mesh.textMeshPro = mesh.GetComponent<TextMeshPro>();
            mesh.colorTo = Color.green;
            mesh.time = 0.5f;
            var text = Add<LeanTweenColor>("Text", atStart, typeof(RectTransform), typeof(Text));
            text.colorObj = text.gameObject;
            text.changeTextColor = true;
            text.colorTo = Color.blue;
            text.time = 0.5f;
            actions.AddRange(new LeanTweenExtBase[] { path, canvas, fromTo, rotate, scale, color, mesh, text });
        });
        return actions;
    }

    private static void Near(Vector3 expected, Vector3 actual)
    {
        // A tolerance of 0.001 on the distance absorbs float error from the tweening, and the
        // message prints both vectors when the check fails.
        Assert.True((expected - actual).magnitude < 0.001f, expected + " != " + actual);
    }

    private static void AssertAtTargets(List<LeanTweenExtBase> a)
    {
        Near(new Vector3(2, 0, 0), a[0].transform.localPosition);
        Near(new Vector3(10, 20, 0), ((RectTransform)a[1].transform).anchoredPosition);
        Near(new Vector3(0, 3, 0), a[2].transform.localPosition);
        Near(new Vector3(0, 0, 90), a[3].transform.localEulerAngles);
        Near(new Vector3(2, 2, 2), a[4].transform.localScale);
        // Colours are compared by their string form, which rounds the channels, so tiny float
        // differences do not fail the check.
        Assert.Equal(Color.red.ToString(), a[5].GetComponent<SpriteRenderer>().color.ToString());
        Assert.Equal(Color.green.ToString(), a[6].GetComponent<TextMeshPro>().color.ToString());
        Assert.Equal(Color.blue.ToString(), a[7].GetComponent<Text>().color.ToString());
    }

    [Fact]
    public void ActionsUsedAtStartTweenTheirTargetsOnEnable()
    {
        var actions = BuildActions(true);

        // At 15 of the 30 frames the tween lasts, the FromTo object is partway along its 0 to 3
        // climb, so y is between 1 and 2. After 35 frames in all, every tween is past its end.
        Frames(15);
        Assert.InRange(actions[2].transform.localPosition.y, 1f, 2f);
        Frames(20);
        AssertAtTargets(actions);
    }

    [Fact]
    public void InvokedActionsTweenTheirTargets()
    {
        var actions = BuildActions(false);
        // Without useAtStart nothing moves on enable, and it is Invoke that starts every tween.
        Frames(5);
        Near(Vector3.zero, actions[0].transform.localPosition);

        actions.ForEach(a => a.Invoke());
        Frames(35);
        AssertAtTargets(actions);
    }

    [Fact]
    public void AColourTweenOnAnotherObjectShowsAndHidesThatSprite()
    {
        var sprite = new GameObject("Portal").AddComponent<SpriteRenderer>();
        sprite.color = new Color(1, 1, 1, 0);
        sprite.enabled = false;
        var fade = Add<LeanTweenColor>("Fade", false);
        fade.colorObj = sprite.gameObject;
        fade.colorTo = Color.white;
        fade.time = 0.1f;

        // TweenColor enables the hidden sprite before fading it in. After it tweens back to zero
        // alpha, the sprite is disabled again.
        fade.TweenColor();
        Assert.True(sprite.enabled);
        Frames(10);
        fade.colorTo = new Color(1, 1, 1, 0);
        fade.TweenColor();
        Frames(10);
        Assert.False(sprite.enabled);
    }

    [Fact]
    public void PositionFromToStopsAndGoesBackWhenDisabled()
    {
        var fromTo = BuildActions(true)[2];
        Frames(15);

        // Disabling the object halfway stops the tween and puts the object back at its start at
        // once, and thirty more frames do not move it.
        fromTo.gameObject.SetActive(false);
        Near(Vector3.zero, fromTo.transform.localPosition);
        Frames(30);
        Near(Vector3.zero, fromTo.transform.localPosition);
    }
}
