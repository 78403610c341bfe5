using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;

using System.Collections.Generic;

/// <summary>
/// Image that only looks up a Mask component on its own GameObject when HasMask is set,
/// and otherwise builds its own stencil material, so dynamic content does not go through the Mask lookup.
/// </summary>
public class NoDynamicMaskImage : Image
{
    /// <summary>
    /// Set when a Mask component sits on this GameObject.
    /// </summary>
    public bool HasMask;
    protected override void OnEnable()
    {
        _canvasCached = canvas;
        GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
        // Restores the shared white texture that the Graphic base uses when there is no sprite.
        if (s_WhiteTexture == null)
            s_WhiteTexture = Texture2D.whiteTexture;
        SetAllDirty();

        // Only trigger a the recalculation of the stencil value if the rendering of this Graphics is enabled
        m_ShouldRecalculateStencil = true;

        RecalculateClipping();
        SetMaterialDirty();

        // Only notifies stencil listeners when HasMask is set and a Mask is actually found.
        if (HasMask && GetMask() != null)
            MaskUtilities.NotifyStencilStateChanged(this);
    }

    Mask _cachedMask;
    bool _lookedForMask;

    /// <summary>
    /// The GetComponent call runs at most once; a Mask added or removed later is not seen because
    /// the result stays cached.
    /// </summary>
    Mask GetMask()
    {
        if (!HasMask)
            return null;
        if (_lookedForMask)
            return _cachedMask;

        _lookedForMask = true;
        return _cachedMask = GetComponent<Mask>();
    }

    Canvas _canvasCached;

	public override Material GetModifiedMaterial(Material baseMaterial)
    {
        var toUse = baseMaterial;

        if (m_ShouldRecalculateStencil)
        {
            var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
            // A non-maskable image uses depth 0, which skips the stencil material below.
            m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
            m_ShouldRecalculateStencil = false;
        }

        // if we have a enabled Mask component then it will
        // generate the mask material. This is an optimization
        // it adds some coupling between components though :(
        if (m_StencilValue > 0)
        {
            var maskComponent = GetMask();
            if (maskComponent == null || !maskComponent.IsActive())
            {
                // Reads and compares against all bits below the depth, e.g. depth 2 gives mask (1
                // << 2) - 1 = 3.
                var maskMat = StencilMaterial.Add(toUse, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.Equal, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
                // The previous stencil material is released before the new one replaces it, so
                // StencilMaterial's reference counts stay balanced.
                StencilMaterial.Remove(m_MaskMaterial);
                m_MaskMaterial = maskMat;
                toUse = m_MaskMaterial;
            }
        }
        return toUse;
    }
}
