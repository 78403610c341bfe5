/*
 * One clan slot in the clan picker: it holds the clan definition it shows and its unlocked,
 * discovered and active flags, and it tints its image, background and price label to match. A
 * panel feeds it data through AssignClanData, which stores the flags, sets the button's
 * interactable state and then calls RefreshUnlockStatus. Purchases, refusals and selection changes
 * are not handled here; they are raised as events on the icon's hub for listeners.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClanIcon : MonoBehaviour, IHaveEventHub<ClanIcon, ClanIconEventsArgs, ClanIconEvents>
{
	#region EventHub

	public EventHub<ClanIcon, ClanIconEventsArgs, ClanIconEvents> _eventHub = new EventHub<ClanIcon, ClanIconEventsArgs, ClanIconEvents>(new ClanIconEventsComparer());

	public EventHub<ClanIcon, ClanIconEventsArgs, ClanIconEvents> EventHub
	{
		get { return _eventHub; }
	}

	#endregion

	public ClansTools.ClanDefinitonsData clanData;

	public Image image;
	public Image background;
	public Text price;
	public Button myButton;

	public bool isUnlocked;
	public bool isDiscovered;
	public GameObject activeMark;
	public bool isCurrentlyActive;

	public Color32 lockedColor;
	public Color32 unlockedColor;
	public Color32 noDiscoveredColor;
	public Color32 noDiscoveredBkgColor;

	/// <summary>
	/// ChangedClan is raised before the flag changes, so listeners still see the previous
	/// isCurrentlyActive value; the panel passes withEvent only from SelectClan.
	/// </summary>
	public void MarkAsActive(bool selected, bool withEvent = false)
	{
		if (withEvent)
		{
			EventHub.Invoke(this, new ClanIconEventsArgs(ClanIconEvents.ChangedClan));
		}

		isCurrentlyActive = selected;
		activeMark.SetActive(selected);
	}

	public void AssignClanData(ClansTools.ClanDefinitonsData clanData, bool isUnlocked, bool isDiscovered)
	{
		this.clanData = clanData;

		image.sprite = clanData.image;
		this.isUnlocked = isUnlocked;
		this.isDiscovered = isDiscovered;
		// An undiscovered clan's button is made non-interactable.
		myButton.interactable = isDiscovered;

		RefreshUnlockStatus();
	}

	/// <summary>
	/// The states are checked in order, so unlocked wins over undiscovered: an unlocked clan is
	/// drawn plainly even if some of its vikings are undiscovered. Only the unlocked branch raises
	/// an event, and it raises it on every refresh.
	/// </summary>
	public void RefreshUnlockStatus()
	{
		if (isUnlocked)
		{
			image.color = unlockedColor;
			background.color = Color.white;
			// The price text sits inside a parent container, and the whole container is hidden.
			price.transform.parent.gameObject.SetActive(false);

			EventHub.Invoke(this, new ClanIconEventsArgs(ClanIconEvents.LoadingScreenUnlockClanIcon));
		}
		else if (!isDiscovered)
		{
			background.color = noDiscoveredBkgColor;
			price.transform.parent.gameObject.SetActive(false);
			image.color = noDiscoveredColor;
		}
		else
		{
			background.color = Color.white;
			price.transform.parent.gameObject.SetActive(true);				
			price.text = clanData.unlockPrice.ToString();
			image.color = lockedColor;
		}
	}

	/// <summary>
	/// This only sets the flag and announces the purchase; the tint and price label change on the
	/// next RefreshUnlockStatus.
	/// </summary>
	public void PurchaseClan()
	{
		isUnlocked = true;

		EventHub.Invoke(this, new ClanIconEventsArgs(ClanIconEvents.PurchasedClan));
	}

	public void NotEnoughtCoins()
	{
		EventHub.Invoke(this, new ClanIconEventsArgs(ClanIconEvents.NoCoinToPurchaseClan));
	}

	public void NotDiscoveredYet()
	{
		EventHub.Invoke(this, new ClanIconEventsArgs(ClanIconEvents.NoDiscoveredYet));
	}
}
