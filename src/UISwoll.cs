/*
 * Two BaseMeshEffects draw outlined or shadowed UI by copying the graphic's triangle stream into a
 * reused list, offsetting the copies and handing the list back to the VertexHelper.
 * PerformanceKillingSwoll makes eight outline rings of one size and color, then one or two drop
 * shadows of the whole result. Swoll makes eight rings whose offsets come from a Vector8, with
 * alpha optionally scaled by the vertex alpha. Both rely on SubApplyShadowZeroAlloc appending
 * untouched copies after the range it offsets. Each later pass therefore works on those copies,
 * and the unshifted original ends up last, drawn on top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

using UnityEngine.UI;

/* UNIFIED SWOLL/OUTLINE BECAUSE OF PERFORMANCE ISSUES OUTLINE/SWOLL
 * This stops them each creating a list allocation and
 * only iterates over the vector list once instead of twice for swoll + outline
 */
public class PerformanceKillingSwoll : BaseMeshEffect
{
    const float kMaxEffectDistance = 600f;

    [SerializeField]
    Color OutlineColor = new Color(0f, 0f, 0f, 0.5f);
    [SerializeField]
    Color ShadowColor = new Color(0f, 0f, 0f, 0.5f);

    [SerializeField]
    float outineSize = 1.0f;
    [SerializeField]
    Vector2 ShadowDistance1 = new Vector2(1f, -1f);
    [SerializeField]
    Vector2 ShadowDistance2 = new Vector2(1f, -1f);

    /// <summary>
    /// Adds the second shadow pass and doubles the capacity reserved for it.
    /// </summary>
    public bool Use2Shadows = true;
    List<UIVertex> _output = new List<UIVertex>();

    protected PerformanceKillingSwoll() {}

    /// <summary>
    /// Appends an unchanged copy of every vertex in [start, end), then rewrites the original slot
    /// with the offset and color. The range becomes the shadow, and the appended block of equal
    /// size becomes the next pass's range. end is fixed before appending, so added vertices are not
    /// revisited, and color is set as given with no alpha scaling.
    /// </summary>
    protected void SubApplyShadowZeroAlloc(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
    {
        UIVertex vt;
        for (int i = start; i < end; ++i)
        {
            vt = verts[i];
            verts.Add(vt);
            Vector3 v = vt.position;
            v.x += x;
            v.y += y;
            vt.position = v;
            vt.color = color;
            verts[i] = vt;
        }
    }

    /// <summary>
    /// Creates the swoll.
    /// </summary>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        var output = _output;

        Color outColor = OutlineColor;
        Color shadowColor = ShadowColor;

        vh.GetUIVertexStream(_output);

        // Optimized swoll+outline: 8 outline copies, then each shadow doubles the whole stream
        int neededToAlloc = output.Count * 18;
        // Each outline pass adds n vertices, giving 9n; shadow 1 doubles that to 18n and shadow 2
        // to 36n. A quad's 6 vertices become 54, 108 and 216.
        if (Use2Shadows)
            neededToAlloc *= 2;
        if (output.Capacity < neededToAlloc)
            output.Capacity = neededToAlloc;

        int start = 0;
        int end = output.Count;
        // Rings run N, NE, E, SE, S, SW, W, NW, each at outineSize, so diagonals are offset by the
        // full size on both axes.
        SubApplyShadowZeroAlloc(output, outColor, start, end, 0f, outineSize);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, outColor, start, end, outineSize, outineSize);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, outColor, start, end, outineSize, 0f);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, outColor, start, end, outineSize, -outineSize);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, outColor, start, end, 0f, -outineSize);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, outColor, start, end, -outineSize, -outineSize);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, outColor, start, end, -outineSize, 0f);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, outColor, start, end, -outineSize, outineSize);

        // Shadow1
        start = 0;
        // Starting again at 0 covers the eight rings and the original together. The shadow is thus
        // a copy of the outlined shape, all recolored to ShadowColor and shifted by
        // ShadowDistance1, with the outlined copy appended after it.
        end = output.Count;
        SubApplyShadowZeroAlloc(output, shadowColor, start, end, ShadowDistance1.x, ShadowDistance1.y);

        // Shadow 2 (optional)
        if (Use2Shadows)
        {
            start = 0;
            // Offsetting [0, end) again yields shadow-colored copies at ShadowDistance2 and at
            // ShadowDistance1 + ShadowDistance2. These sit before the first shadow and the
            // outlined text.
            end = output.Count;
            SubApplyShadowZeroAlloc(output, shadowColor, start, end, ShadowDistance2.x, ShadowDistance2.y);
        }

        vh.Clear();
        vh.AddUIVertexTriangleStream(_output);
    }
} // class PerformanceKillingSwoll

/// <summary>
/// Stores the north/north-east/east/etc offset values for the swoll effect
/// </summary>
[Serializable]
public struct Vector8
{
    public float N;

    public float NE;

    public float E;

    public float SE;

    public float S;

    public float SW;

    public float W;

    public float NW;

    /// <summary>
    /// Equality compares all eight fields with float.Equals, which, unlike ==, treats two NaN
    /// values as equal.
    /// </summary>
    public static bool operator==(Vector8 c1, Vector8 c2)
    {
        return c1.Equals(c2);
    }

    public static bool operator!=(Vector8 c1, Vector8 c2)
    {
        return !c1.Equals(c2);
    }

    public override bool Equals(System.Object obj)
    {
        if (obj is Vector8)
        {
            Vector8 o = (Vector8)obj;
            return N.Equals(o.N)
                && NE.Equals(o.NE)
                && E.Equals(o.E)
                && SE.Equals(o.SE)
                && S.Equals(o.S)
                && SW.Equals(o.SW)
                && W.Equals(o.W)
                && NW.Equals(o.NW);
        }
        return false;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

/// <summary>
/// Adds the ability to apply 8 points offset shadow on a UI graphic
/// </summary>
public class Swoll : BaseMeshEffect
{
	const float kMaxEffectDistance = 600f;
	[SerializeField]
	private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
    [SerializeField]
	private Vector8 m_EffectDistance = new Vector8();

    [SerializeField]
	private bool m_UseGraphicAlpha = true;

    List<UIVertex> _output = new List<UIVertex>();

    protected Swoll() { }

    /// <summary>
    /// Swoll color.
    /// </summary>
    public Color effectColor
	{
		get { return m_EffectColor; }
		set
		{
			m_EffectColor = value;
			if (graphic != null)
				graphic.SetVerticesDirty();
		}
	}

    /// <summary>
    /// The 8 points offset distance.
    /// </summary>
    public Vector8 effectDistance
	{
		get { return m_EffectDistance; }
		set
		{
			// Setting an equal value does not mark the vertices dirty, whereas the color and alpha
			// setters dirty on every set.
			if (m_EffectDistance == value)
				return;
			m_EffectDistance = value;
			if (graphic != null)
				graphic.SetVerticesDirty();
		}
	}

    /// <summary>
    /// Swoll should use the Image/Text graphic's alpha to modulate it's own color.
    /// </summary>
    public bool useGraphicAlpha
	{
		get { return m_UseGraphicAlpha; }
		set
		{
			m_UseGraphicAlpha = value;
			if (graphic != null)
				graphic.SetVerticesDirty();
		}
	}

    // add our verts by copying the current verts then offsetting them by x/y
    protected void SubApplyShadowZeroAlloc(System.Collections.Generic.List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
    {
        UIVertex vt;

        for (var i = start; i < end; ++i)
        {
            vt = verts[i];
            verts.Add(vt);

            Vector3 v = vt.position;
            v.x += x;
            v.y += y;
            vt.position = v;
            var newColor = color;
            {
                // Scales the effect alpha by the source vertex's alpha, read before the slot is
                // overwritten: 128 over 255 stays 128, and 128 over 128 gives 64.
                if (m_UseGraphicAlpha)
                    newColor.a = (byte)((newColor.a * verts[i].color.a) / 255);
            }
            vt.color = newColor;
            verts[i] = vt;
        }
    }

    /// <summary>
    /// Creates the swoll.
    /// </summary>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        var output = _output;

        var effectColor = this.effectColor;
        Vector8 distance = this.effectDistance;

        vh.GetUIVertexStream(_output);

        // apply the swoll by copying the current sprite pieces & offsetting them by distance
        int neededToAlloc = output.Count * 9;
        if (output.Capacity < neededToAlloc)
            output.Capacity = neededToAlloc;

        int start = 0;
        int end = output.Count;
        // A diagonal uses its single value on both axes: NE = 2 shifts by (2, 2) and SW = 2 by
        // (-2, -2). N, E, S and W move along one axis, and positive values push outward.
        SubApplyShadowZeroAlloc(output, effectColor, start, end, 0f, distance.N);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, effectColor, start, end, distance.NE, distance.NE);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, effectColor, start, end, distance.E, 0f);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, effectColor, start, end, distance.SE, -distance.SE);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, effectColor, start, end, 0f, -distance.S);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, effectColor, start, end, -distance.SW, -distance.SW);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, effectColor, start, end, -distance.W, 0f);

        start = end;
        end = output.Count;
        SubApplyShadowZeroAlloc(output, effectColor, start, end, -distance.NW, distance.NW);

        vh.Clear();
        vh.AddUIVertexTriangleStream(_output);
    }
} // class Swoll
