/*
 * On start, checks the story statuses to close the portal's parent map point. If the after-close
 * status is already recorded, the portal simply hides; otherwise the close-on status runs the
 * close action.
 */
using System;
using UnityEngine;

public class PortalHandler : MonoBehaviour
{

	public StoryStatus PortalCloseOnStatus;

	public StoryStatus StatusAfterClosed;

	public EventAction portalClose;

	private void Start()
	{
		var storyStatuses = GameProfileManager.Instance.gameProfile.storyStatuses;
		if (storyStatuses.Contains(StatusAfterClosed))
		{
			GetComponentInParent<RogulikeMap.MapPoint>().closed = true;
			gameObject.SetActive(false);
		}
		else if (storyStatuses.Contains(PortalCloseOnStatus))
		{
			GetComponentInParent<RogulikeMap.MapPoint>().closed = true;
			portalClose.Invoke(null);
			// Recording this status sends later loads into the first branch, so the close action
			// plays only once.
			GameProfileManager.Instance.gameProfile.AddStoryStatus(StatusAfterClosed);
		}
	}
}
