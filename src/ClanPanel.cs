/*
 * Clan selection screen. On enable it fills each icon slot from the clan manager's clans, working
 * out whether every viking of the clan is discovered and whether the profile has unlocked it, then
 * highlights the profile's selected clan. Each frame, a select press acts on the icon last passed
 * to CurrentSelected: it selects an unlocked clan, buys a locked one when coins allow, or reports
 * why not. Cancel or pause closes the screen, saving the global profile first only if the clan or
 * coin count differ from the values captured on enable.
 */
using System.Collections;
using System.Collections.Generic;
using MideRel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClanPanel : MonoBehaviour
{
	public List<ClanIcon> Clans;
	public List<VikingClanPanel> VikingPanels;

	public Text clanNameLabel;
	public Text clanDescriptionLabel;

	public Text buttonHint;
	public Text coins;

	/// <summary>
	/// Set only through CurrentSelected; while it is null, Update skips the select branch.
	/// </summary>
	ClanIcon currentSelected;

	/// <summary>
	/// Snapshots taken at the end of OnEnable, compared on close to decide whether a save is
	/// needed.
	/// </summary>
	ClansTools.ClanDefinitonsData previousClan;
	int previousCoins;

	public GameObject loadingValknut;
	/// <summary>
	/// Set once close is requested; it makes Update return early, so further presses cannot start
	/// another save.
	/// </summary>
	bool _isSaving;

	// Use this for initialization
	void Start () 
	{

	}

	void OnEnable()
	{
		GlobalProfile globalProfile = GameProfileManager.Instance.globalProfile;

		loadingValknut.SetActive(false);
		_isSaving = false;

		// The loop below indexes Clans by the manager's clan index, so fewer slots than clans
		// would throw; a mismatch is only logged.
		if (ClanManager.Instance.availableClans.Length != Clans.Count)
			Debug.LogError("Liczba klanów w managerze nie równa sie liczbie slotów");

		DeselectAll();

        for (int i = 0; i < ClanManager.Instance.availableClans.Length; i++)
        {
            var clan = ClanManager.Instance.availableClans[i];

	        // A clan counts as discovered only if every one of its vikings is in the profile's
	        // discovered list; a clan with no vikings counts as discovered.
	        bool discovered = true;
	        foreach(var viking in clan.Vikings)
	        {
		        if (!globalProfile.DiscoveredVikings.Contains(viking.Type))
			        discovered = false;
	        }

	        bool unlocked = globalProfile.unlockedClans.Contains(clan.clanName);

	        Clans[i].AssignClanData(clan, unlocked, discovered);

	        if (globalProfile.selectedClan == clan.clanName)
	        {
		        Clans[i].MarkAsActive(true);
		        Button b = Clans[i].GetComponent<Button>();
		        // The selected clan's button gets UI focus through a coroutine that sets it one
		        // frame later.
		        StartCoroutine(SelectButton(b));
	        }
        }

		coins.text = globalProfile.UpgradePoints.ToString();

		previousClan = ClanManager.Instance.GetCurrentClan();
		previousCoins = globalProfile.UpgradePoints;
	}

	IEnumerator SelectButton(Button btn)
	{
		// The focus is cleared, and the button is selected again one frame later.
		EventSystem.current.SetSelectedGameObject(null);
		yield return null; //wait one frame
		EventSystem.current.SetSelectedGameObject(btn.gameObject);
		btn.Select();
	}

	// Update is called once per frame
	void Update ()
	{
		if (GameGlobals.Global.blockUserInput)
			return;

		if (_isSaving)
			return;

		var globalProfile = GameProfileManager.Instance.globalProfile;

		foreach (var player in LobbyPlayersManager.Instance.LobbyPlayers)
		{
			// Nothing happens if no icon is highlighted or if the highlighted clan is already the
			// active one.
			if (currentSelected != null && !currentSelected.isCurrentlyActive)
			{
				if(player.InputPlayer.GetButtonDown(RewiredConsts.Action.SelectClan))
				{
					if (currentSelected.isDiscovered)
					{
						if (currentSelected.isUnlocked)
						{
							SelectClan(currentSelected);
						}
						else if (GameProfileManager.Instance.globalProfile.UpgradePoints >= currentSelected.clanData.unlockPrice)
						{
							//odblokujemy klana
							globalProfile.UpgradePoints -= currentSelected.clanData.unlockPrice;
							// The price was just deducted. The clan name joins the unlocked list,
							// and the achievement stat gets the new total of unlocked clans, for
							// example 3 after a third unlock.
							globalProfile.unlockedClans.Add(currentSelected.clanData.clanName);
							globalProfile.achievementStats.UpdateStats(new DFVAchievements.AchievementStatsChangedArgs(
								DFVAchievements.AchievementReportType.SumClansUnlocked,
								globalProfile.unlockedClans.Count, 0f));
							currentSelected.isUnlocked = true;
							currentSelected.PurchaseClan();

							// SelectClan refreshes the icon, so the bought clan at once shows as
							// unlocked with its price hidden.
							SelectClan(currentSelected);
						}
						else
						{
							currentSelected.NotEnoughtCoins();
						}
					}
					else
						currentSelected.NotDiscoveredYet();
				}
			}

			// Close is checked for each player even after a selection in the same frame; break
			// stops at the first player who closes.
			if (player.InputPlayer.GetButtonDown(RewiredConsts.Action.Pause) ||
				player.InputPlayer.GetButtonDown(RewiredConsts.Action.UICancel))
			{
				//zapiszmy stan rzeczy i zamknijmy
				_isSaving = true;

				//JESLI NIE NASTAPILY ZMIANY, to od razu zamykamy
				if (ClanManager.Instance.GetCurrentClan() != previousClan ||
				    globalProfile.UpgradePoints != previousCoins)
				{
					// The panel stays open with the loading indicator shown until the save
					// callback hides both.
					loadingValknut.SetActive(true);
					SaveGlobalProfile();
				}
				else
				{
					// Nothing changed, so the panel closes without saving.
					gameObject.SetActive(false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// The choice is written to the profile and the clan manager, every active mark is cleared, and
	/// only this icon is marked, with the ChangedClan event. Then the labels are redrawn.
	/// </summary>
	void SelectClan(ClanIcon clan)
	{
		GameProfileManager.Instance.globalProfile.selectedClan = clan.clanData.clanName;
		ClanManager.Instance.SetClan(clan.clanData);
		DeselectAll();
		clan.MarkAsActive(true, true);
		Refresh();
	}

	public void SaveGlobalProfile()
	{
		// On success the indicator and the panel are hidden. On failure, a failure indicator whose
		// retry calls this method again is shown, and _isSaving stays true until a save succeeds.
		GameProfileManager.Instance.globalProfile.Save(() =>
		{
			loadingValknut.SetActive(false);
			gameObject.SetActive(false);
		},
		() =>
		{
			SaveFailedIndicator.I.Show(() => SaveGlobalProfile());
		});
	}

	/// <summary>
	/// This relies on currentSelected being set; SelectClan is only reached with that icon.
	/// </summary>
	void Refresh()
	{
		currentSelected.RefreshUnlockStatus();
		CurrentSelected(currentSelected);
		coins.text = GameProfileManager.Instance.globalProfile.UpgradePoints.ToString();
	}

	/// <summary>
	/// Makes an icon the highlighted one, and the labels, hint and viking panels all follow from
	/// its flags. An undiscovered clan shows placeholder labels, no hint and no vikings; the
	/// already active clan shows no hint.
	/// </summary>
	public void CurrentSelected(ClanIcon clan)
	{
		currentSelected = clan;
		if (clan.isDiscovered)
		{
			clanNameLabel.text = clan.clanData.clanDisplayName;
			clanDescriptionLabel.text = clan.clanData.clanDisplayDescription;
		}
		else
		{
			clanNameLabel.text = "????";
			clanDescriptionLabel.text = "????";
		}

		if (!currentSelected.isCurrentlyActive)
		{
			if (clan.isUnlocked)
				buttonHint.text = LocalizationDictionary.I.Get("map.clans.selectClan1");
			else
			if (!clan.isDiscovered)
				buttonHint.text = string.Empty;
			else
				buttonHint.text = LocalizationDictionary.I.Get("map.clans.unlockClan1");
		}
		else
		{
			buttonHint.text = string.Empty;
		}

		ShowClanVikings(!clan.isDiscovered);
	}

	void DeselectAll()
	{
		foreach (var clan in Clans)
			clan.MarkAsActive(false);
	}

	/// <summary>
	/// Every viking panel is cleared first, then one is filled for each viking of the highlighted
	/// clan when hide is false.
	/// </summary>
	void ShowClanVikings(bool hide)
	{
		foreach (var panel in VikingPanels)
		{
			panel.Clean();
		}

		if (!hide)
		{
			foreach (var viking in currentSelected.clanData.Vikings)
			{
				var panel = GetPanel(viking.Type);
				panel.AssignViking(viking);
			}
		}
	}

	/// <summary>
	/// Returns the first panel in list order that either matches the type or has the INVALID type,
	/// or null if there is neither.
	/// </summary>
	VikingClanPanel GetPanel(VikingTypes type)
	{
		foreach (var forPanel in VikingPanels)
		{
			if (forPanel.type == type)
				return forPanel;

			if (forPanel.type == VikingTypes.INVALID)
				return forPanel;
		}
		return null;
	}

	/// <summary>
	/// Leaves the labels as they are when no clan is selected or it is undiscovered, so its question
	/// marks stay.
	/// </summary>
	public void UpdateLocalization()
	{
		if (currentSelected == null || !currentSelected.isDiscovered)
			return;
		clanNameLabel.text = currentSelected.clanData.clanDisplayName;
		clanDescriptionLabel.text = currentSelected.clanData.clanDisplayDescription;
	}
}
