/*
 * Tests for the UI mesh effects, text rebuild counting, stencil materials, camera effect setters
 * and camera visibility helpers, each run on fresh GameObjects under the GameTest base. Modify
 * passes one white triangle through an effect's ModifyMesh and reads the vertex stream back. The
 * vertex count therefore shows how many triangle copies an effect emits. Scene tests build objects
 * inside EngineLoop.Build and then call Frames, so the components' per-frame logic runs before the
 * asserts.
 */
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using SafeArea;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// UI mesh and text effects on a canvas, and the camera's effects, as a scene holds them.
/// </summary>
public class EffectTests : GameTest
{
    /// <summary>
    /// Builds a VertexHelper holding a single triangle at origin, right and up, all white, runs the
    /// effect on it and returns the triangle stream; a result of 3n vertices means n triangles.
    /// </summary>
    private static List<UIVertex> Modify(BaseMeshEffect effect)
    {
        var vh = new VertexHelper();
        vh.AddUIVertexTriangleStream(new List<UIVertex>
        {
            new UIVertex { position = Vector3.zero, color = Color.white }, new UIVertex { position = Vector3.right, color = Color.white },
            new UIVertex { position = Vector3.up, color = Color.white }
        });
        effect.ModifyMesh(vh);
        var stream = new List<UIVertex>();
        vh.GetUIVertexStream(stream);
        return stream;
    }

    [Fact]
    public void SwollsCopyEachTriangleIntoOffsetOutlinesAndShadowsBehindTheOriginal()
    {
        var label = new GameObject("Label", typeof(RectTransform));
        var swoll = label.AddComponent<Swoll>();
        // N is 2 and every other direction is 1, so the first copy's shifted position (0,2,0)
        // marks it as the north copy.
        swoll.effectDistance = new Vector8 { N = 2, NE = 1, E = 1, SE = 1, S = 1, SW = 1, W = 1, NW = 1 };
        var heavy = new GameObject("Title", typeof(RectTransform)).AddComponent<PerformanceKillingSwoll>();

        var swollen = Modify(swoll);
        // 27 vertices are 9 triangles: eight offset copies, one per Vector8 direction, plus the
        // original.
        Assert.Equal(27, swollen.Count);
        Assert.Equal(new Vector3(0, 2, 0), swollen[0].position);
        // Index 3 is the first vertex of the second copy: the origin moved by (1,1), the NE
        // distance.
        Assert.Equal(new Vector3(1, 1, 0), swollen[3].position);
        // The offset copies are drawn in black at half alpha rather than in the source white.
        Assert.Equal("RGBA(0, 0, 0, 128)", swollen[0].color.ToString());
        // The last vertex is the original triangle's third vertex, still white, so the original
        // comes after all the copies in the stream.
        Assert.Equal(Vector3.up, swollen[26].position);
        Assert.Equal(Color.white.ToString(), ((Color)swollen[26].color).ToString());
        // 108 vertices are 36 triangles; turning off the second shadow set leaves 54, i.e. 18
        // triangles.
        Assert.Equal(108, Modify(heavy).Count);
        heavy.Use2Shadows = false;
        Assert.Equal(54, Modify(heavy).Count);
    }

    [Fact]
    public void MonsterTextRebuildsOnlyWhenFlaggedAndCulledOnlyWhenForced()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var label = new GameObject("Score", typeof(RectTransform));
        label.transform.SetParent(canvas.transform);
        var text = label.AddComponent<MonsterText>();
        // One frame after the component is added, no geometry rebuild has been counted yet.
        Frames(1);
        Assert.Equal(0, text.geometryUpdates);

        text.text = "Odin";
        // A text change followed by two frames counts exactly one rebuild.
        Frames(2);
        Assert.Equal(1, text.geometryUpdates);
        // While the renderer is culled, a text change and a frame leave the count at 1.
        text.canvasRenderer.cull = true;
        text.text = "Thor";
        Frames(1);
        Assert.Equal(1, text.geometryUpdates);
        // ForceSetDirty rebuilds even while culled, taking the count to 2.
        text.ForceSetDirty();
        Frames(1);
        Assert.Equal(2, text.geometryUpdates);
        text.canvasRenderer.cull = false;
        // A text change made while the object is inactive, followed by reactivation and a frame,
        // adds no rebuild.
        label.SetActive(false);
        text.text = "Loki";
        label.SetActive(true);
        Frames(1);
        Assert.Equal(2, text.geometryUpdates);
    }

    [Fact]
    public void NoDynamicMaskImageStencilsBelowItsMasksUnlessItHasItsOwn()
    {
        NoDynamicMaskImage panel = null, icon = null;
        EngineLoop.Build(() =>
        {
            // The canvas carries a Mask and the panel a second one, so the icon sits beneath two
            // mask levels.
            var outer = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas), typeof(Mask));
            panel = new GameObject("Panel", typeof(RectTransform)).AddComponent<NoDynamicMaskImage>();
            panel.HasMask = true;
            panel.gameObject.AddComponent<Mask>();
            panel.transform.SetParent(outer.transform);
            icon = new GameObject("Icon", typeof(RectTransform)).AddComponent<NoDynamicMaskImage>();
            icon.transform.SetParent(panel.transform);
        });
        var material = new Material { name = "UI" };

        // Below two masks, the icon's material becomes a stencil material that compares Equal
        // against id 3 with read mask 3 and keeps the buffer.
        Assert.Equal("Stencil Id:3, Op:Keep, Comp:Equal, RM:3, UI", icon.GetModifiedMaterial(material).name);
        // The panel flags HasMask, so it hands back the very material it was given.
        Assert.Same(material, panel.GetModifiedMaterial(material));
    }

    [Fact]
    public void CameraEffectsTakeTheirSettingsAndFiltersFollowTheMode()
    {
        ColorBlindFilterManager manager = null;
        ColorBlindFilter[] filters = null;
        ColorCorrectionRamp ramp = null;
        VignetteAndChromaticAberration vignette = null;
        var texture = new Texture2D { name = "ramp" };
        EngineLoop.Build(() =>
        {
            var camera = new GameObject("Main Camera", typeof(Camera));
            manager = camera.AddComponent<ColorBlindFilterManager>();
            filters = new[] { new GameObject("Filter").AddComponent<ColorBlindFilter>(), new GameObject("Spare").AddComponent<ColorBlindFilter>() };
            foreach (var f in filters)
            {
                f.transform.SetParent(camera.transform);
            }
            // The spare filter is inactive, yet the asserts below still expect it to follow the
            // manager.
            filters[1].gameObject.SetActive(false);
            ramp = camera.AddComponent<ColorCorrectionRamp>();
            // The ramp starts disabled; after one frame the setter component has enabled it and
            // given it the texture.
            ramp.enabled = false;
            var setRamp = camera.AddComponent<SetCameraColorCorrection>();
            setRamp.colorCorrectionRamp = ramp;
            setRamp.textureRamp = texture;
            vignette = camera.AddComponent<VignetteAndChromaticAberration>();
            var setVignette = camera.AddComponent<SetCameraVignetteAberration>();
            setVignette.aberration = vignette;
            setVignette.Vignetting = 0.3f;
            setVignette.BlurredCorners = 0.6f;
            setVignette.Abberation = VignetteAndChromaticAberration.AberrationMode.Advanced;
        });
        Frames(1);
        // In the default mode every filter ends up disabled, the inactive spare included.
        Assert.All(filters, f => Assert.False(f.enabled));
        Assert.True(ramp.enabled);
        Assert.Same(texture, ramp.textureRamp);
        // The vignette's intensity, blur and mode come from the setter, and its chromatic
        // aberration ends up 0.2 although this test never sets it.
        Assert.Equal((0.3f, 0.6f, VignetteAndChromaticAberration.AberrationMode.Advanced, 0.2f), (vignette.intensity, vignette.blur, vignette.mode, vignette.chromaticAberration));

        // After one frame the new mode and showDifference reach each child filter, which is then
        // enabled.
        manager.mode = ColorBlindMode.Deuteranopia;
        manager.showDifference = true;
        Frames(1);
        Assert.All(filters, f => Assert.True(f.enabled && f.mode == ColorBlindMode.Deuteranopia && f.showDifference));
    }

    [Fact]
    public void CameraExtensionsMeasureTheViewAndSeeOnlyStrictlyInsideIt()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        // The camera is centred at x 3, y 1, so the bounds found below span x from about -5.889 to
        // 11.889.
        camera.transform.position = new Vector3(3, 1, -10);
        var pro = new GameObject("ProCamera").AddComponent<ProCamera2D>();
        var safe = camera.gameObject.AddComponent<SafeAreaGame>();
        var area = new SafeAreaDefinition();
        safe.CurrentSafeArea = area;

        var bounds = camera.OrthographicBounds();
        Assert.Equal(new Vector3(3, 1, -10), bounds.center);
        // The width is the height of 10 times 16/9, giving 17.778.
        Assert.Equal(17.778f, bounds.size.x, 3);
        Assert.Equal(10f, bounds.size.y);
        // A point at x 11.4 counts as seen even though its y of 50 lies outside the bounds.
        Assert.True(new Vector3(11.4f, 50, 0).CanCameraSeeMe());
        Assert.False(new Vector3(-11.5f, 0, 0).CanCameraSeeMe());
        Assert.True(camera.transform.CanCameraSeeMe());
        // x 12 is past the right edge at about 11.889, so the ProCamera2D overload also reports it
        // unseen.
        Assert.False(new Vector3(12, 0, 0).CanCameraSeeMe(pro));
        Assert.Same(area, safe.CurrentSafeArea);
    }
}
