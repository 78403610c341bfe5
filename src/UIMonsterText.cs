/*
 * Variants of the stock UI Outline, Shadow and Text. The two mesh effects override enable and
 * disable with empty bodies, so the base handling never runs. MonsterText tracks vertex and
 * material dirtiness itself, so Rebuild redoes only what was marked, and ForceSetDirty can push a
 * rebuild past canvas culling.
 */
using UnityEngine;
using UnityEngine.UI;

// Optimized outline removing all call to getComponents & list allocations
public class MonsterOutline : Outline
{
	protected override void OnEnable() {}
	protected override void OnDisable() {}
}

// optimized shadow removing all call to getComponents & list allocations
public class MonsterShadow : Shadow
{
	protected override void OnEnable() {}
	protected override void OnDisable() {}
}

// text with its own dirty tracking and rebuild
public class MonsterText : Text
{
	bool _vertsDirty;
	bool _materialDirty;
	bool _ignoreCull;

	// public method to refresh immediately the widget, mandatory when groups of widgets are change
	public void ForceUpdateGeometry()
	{
		// Rebuilds the mesh now rather than at the next PreRender, and clears the flag so Rebuild
		// does not repeat it.
		UpdateGeometry();
		_vertsDirty = false;
	}

	protected override void OnEnable()
	{
		_ = canvas;
		GraphicRegistry.RegisterGraphicForCanvas(canvas, this);
	}

	protected override void OnDisable()
	{
		FontUpdateTracker.UntrackText(this);
		GraphicRegistry.UnregisterGraphicForCanvas(canvas, this);
		CanvasUpdateRegistry.UnRegisterCanvasElementForRebuild(this);
		LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
	}

	public void ForceSetDirty()
	{
		_vertsDirty = true;
		_materialDirty = true;
		_ignoreCull = true;

		CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);
		if (m_OnDirtyVertsCallback != null) 
			m_OnDirtyVertsCallback();
		if (m_OnDirtyMaterialCallback != null)
			m_OnDirtyMaterialCallback();
		LayoutRebuilder.MarkLayoutForRebuild(rectTransform);
		if (m_OnDirtyLayoutCallback != null)
			m_OnDirtyLayoutCallback();
	}

	public override void Rebuild(CanvasUpdate update)
	{
		// While culled, the dirty flags stay set and the work waits for a later Rebuild, unless
		// ForceSetDirty set _ignoreCull.
		if (!_ignoreCull && canvasRenderer.cull) 
			return;
		_ignoreCull = false;
		if (update != CanvasUpdate.PreRender)
			return;
		
		if (_vertsDirty)
		{
			UpdateGeometry();
			_vertsDirty = false;
		}
		if (_materialDirty)
		{
			UpdateMaterial();
			_materialDirty = false;
		}
	}

	/// <summary>
	/// Unlike SetVerticesDirty, this marks the material even while inactive.
	/// </summary>
	public override void SetMaterialDirty()
	{
		_materialDirty = true;
		CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);

		if (m_OnDirtyMaterialCallback != null)
			m_OnDirtyMaterialCallback();
	}

	public override void SetVerticesDirty()
	{
		// An inactive text is not marked; ForceSetDirty has no such check.
		if (!IsActive())
			return;

		_vertsDirty = true;
		CanvasUpdateRegistry.RegisterCanvasElementForGraphicRebuild(this);

		if (m_OnDirtyVertsCallback != null)
			m_OnDirtyVertsCallback();
	}

	protected override void UpdateGeometry()
	{
		base.UpdateGeometry();
	}
}
