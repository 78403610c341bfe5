/*
 * Pushes the chosen color-blind mode and difference flag to every ColorBlindFilter under this
 * object, including inactive ones, and also runs in the editor.
 */
using System.Collections.Generic;
using UnityEngine;
[ExecuteInEditMode]
public class ColorBlindFilterManager : MonoBehaviour
{
	public ColorBlindMode mode;

	private ColorBlindMode previousMode;

	public bool showDifference;

	private bool previousShowDifference;

	private List<ColorBlindFilter> _filters = new List<ColorBlindFilter>();

	private void Awake()
	{
		UpdateFilters();
	}

	private void Update()
	{
		// Filters are refreshed only when either setting has changed since the last refresh, not
		// every frame.
		if (mode != previousMode || previousShowDifference != showDifference)
		{
			previousMode = mode;
			previousShowDifference = showDifference;
			UpdateFilters();
		}
	}

	private void UpdateFilters()
	{
		_filters.Clear();
		GetComponentsInChildren(true, _filters);
		for (int i = 0; i < _filters.Count; i++)
		{
			// Normal mode turns the filters off, and any other mode turns them on.
			_filters[i].enabled = mode != ColorBlindMode.Normal;
			_filters[i].mode = mode;
			_filters[i].showDifference = showDifference;
		}
	}
}
