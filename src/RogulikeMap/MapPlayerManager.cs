/*
 * Controls the party on the world map. Start waits until the map is generated, then picks the
 * starting point and spawns one avatar per lobby player. It also unlocks any boss levels whose
 * story requirements are met and points the camera. Update reads each lobby player's input to step
 * to a neighbouring point, enter a level, open the upgrade scene, switch clans or toggle zoom. A
 * move sets currentPoint to null, which suspends input until MoveResult has counted every avatar's
 * arrival. Entering a level runs TestToEnterSelectedPointOnMap, then
 * DecideToEnterSelectedPointOnMap, which picks the scene and any cutscene before fading out and
 * loading it.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using Rewired;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RogulikeMap
{
	public class MapPlayerManager : MonoBehaviour, IHaveEventHub<MapPlayerManager, PlayerMapEventsArgs, PlayerMapEvents>
	{
		/// <summary>
		/// Broadcasts StartMoving, StopMoving, BossUnlocked, ZoomIn, ZoomOut,
		/// ClanSwitchedOnMinipanel and NewVikingUnlocked to listeners.
		/// </summary>
		public EventHub<MapPlayerManager, PlayerMapEventsArgs, PlayerMapEvents> _eventHub = new EventHub<MapPlayerManager, PlayerMapEventsArgs, PlayerMapEvents>(new PlayerMapEventsComparer());
		public EventHub<MapPlayerManager, PlayerMapEventsArgs, PlayerMapEvents> EventHub
		{
			get { return _eventHub; }
		}

		public MapManager mapManager;
		[HideInInspector]
		public MapPoint currentPoint;
		[HideInInspector]
		public MapPoint targetPoint;
		[Header("Player movement")]
		public float speed = 0.1f;
		/// <summary>
		/// A fresh random value is added per avatar, so the avatars in a group finish their tweens
		/// at slightly different times.
		/// </summary>
		public Range speedChange;
		public LeanTweenType tweenType;
		/// <summary>
		/// Indexed by player count minus one, then by slot. For example, three players use
		/// positions[2].positions[0..2].
		/// </summary>
		public PlayerPositions[] positions;
		/// <summary>
		/// Valkyries and Vikings are indexed by lobby slot. SpawnPlayer initialises only one of the
		/// pair for each slot.
		/// </summary>
		public MapPlayerAvatar[] Valkyries;
		public MapPlayerAvatar[] Vikings;
		public MapPlayerAvatar deadPlayer;

		public UnityStandardAssets.ImageEffects.Bloom bloom;
		public SceneField upgradeScreen;
		public MessageBox messageBox;
		public UnityEngine.UI.Image clanImage;
		public UnityEngine.UI.Text clanName;
		/// <summary>
		/// Index into unlockedClans. It is -1 if the current clan isn't in the list; a right press
		/// then moves it to 0.
		/// </summary>
		private int clanIdx;
		public GameObject[] changeClanButtons;

		private MideRel.WorldDetailesSerialized currentWorld;

		public RegionExpData regionExpData;
		public List<SceneField> availableInStreamInstall;
		private List<string> _sceneNamesInStreamInstall;

		public LeanTweenColor fadeOut;
		public GameObject clanMinipanel;
		private bool clanPanelActive;
		public Text buttonHints;

		IEnumerator Start()
		{
			// The clan hint and the minipanel appear only after more than three vikings are
			// discovered.
			clanPanelActive = GameProfileManager.Instance.globalProfile.DiscoveredVikings.Count > 3;

			if (clanPanelActive)
			{
				buttonHints.text = LocalizationDictionary.I.Get("menu.map.key_hint.EnterLevel") + " " + LocalizationDictionary.I.Get("menu.map.key_hint.Clans") + " " + LocalizationDictionary.I.Get("menu.map.key_hint.Zoom");
			}
			else
			{
				buttonHints.text = LocalizationDictionary.I.Get("menu.map.key_hint.EnterLevel") + " " + LocalizationDictionary.I.Get("menu.map.key_hint.Zoom");
			}

			clanMinipanel.SetActive(clanPanelActive);

			// MapCleanStart reads GeneratedDunegon, so this waits frame by frame until the map
			// exists.
			while (mapManager.GeneratedDunegon.Count == 0)
			{
				yield return null;
			}
			// The matching Remove is in OnDisable.
			LobbyPlayersManager.Instance.PlayerDisconnected.Add(PlayerRemoved);
			MapCleanStart();

			MideRel.GameProfile gameProfile = GameProfileManager.Instance.gameProfile;

			currentWorld = gameProfile.GetWorld();
			if (currentWorld == null)
			{
				Debug.Log("MapPlayerManager.start currentWorld is null");
			}

			_sceneNamesInStreamInstall = new List<string>();
			foreach (SceneField item in availableInStreamInstall)
			{
				_sceneNamesInStreamInstall.Add(item.SceneName);
			}

			SpawnPlayer();
			RefreshClanInfo();

			List<RoguliteLevelUnlockable> bossLevelsToUnlock = new List<RoguliteLevelUnlockable>();
			foreach (var lvlBoss in mapManager.worldDefinition.bossLevels)
			{
				// A boss level unlocks when all its required stories exist and its own
				// after-unlock story doesn't. Adding that story right away means it unlocks only
				// once per profile.
				if (!gameProfile.StoryStatusExists(lvlBoss.storyToAddAfterUnlock) && gameProfile.StoryStatusExists(lvlBoss.requiredStoryToUnlock.ToArray()))
				{
					bossLevelsToUnlock.Add(lvlBoss);
					gameProfile.AddStoryStatus(lvlBoss.storyToAddAfterUnlock);
				}
			}
			// The boss sequence sets the camera through ToggleZoomMode, so the player target is
			// added only when no boss spawns.
			if (bossLevelsToUnlock.Count > 0)
			{
				StartCoroutine(SpawnBoss(bossLevelsToUnlock.ToArray()));
			}
			else
			{
				ProCamera2D.Instance.AddCameraTargets(GetFirstPlayerTransform());
			}

			if (GameProfileManager.Instance.globalProfile.newVikingUnlocked)
			{
				// The flag is cleared before the event fires, so the notice shows once.
				GameProfileManager.Instance.globalProfile.newVikingUnlocked = false;
				EventHub.Invoke(this, new PlayerMapEventsArgs(PlayerMapEvents.NewVikingUnlocked));
			}



		}

		/// <summary>
		/// Hides the avatar bound to the disconnected player and retargets the camera. Valkyries
		/// are searched before Vikings, and only the first match is handled.
		/// </summary>
		private void PlayerRemoved(LobbyPlayer removedPlayer)
		{
			foreach (var item in Valkyries)
			{
				if (item.player == removedPlayer)
				{
					item.player = null;
					item.gameObject.SetActive(false);
					AddPlayersToCamera();
					return;
				}
			}
			foreach (var item in Vikings)
			{
				if (item.player == removedPlayer)
				{
					item.player = null;
					item.gameObject.SetActive(false);
					AddPlayersToCamera();
					return;
				}
			}
		}

		private void OnDisable()
		{
			if (LobbyPlayersManager.Instance != null)
			{ LobbyPlayersManager.Instance.PlayerDisconnected.Remove(PlayerRemoved); }
		}

		public void RefreshClanInfo()
		{
			ClansTools.ClanDefinitonsData clanData = ClanManager.Instance.GetCurrentClan();
			// Records the current clan's place in the unlocked list, which the left and right clan
			// inputs in Update use as their starting point.
			clanIdx = GameProfileManager.Instance.globalProfile.unlockedClans.IndexOf(clanData.clanName);
			clanImage.sprite = clanData.image;
			clanName.text = clanData.clanDisplayName;

			bool canSwitchClan = GameProfileManager.Instance.globalProfile.unlockedClans.Count > 1;
			foreach (var item in changeClanButtons)
			{
				item.SetActive(canSwitchClan);
			}
		}

		/// <summary>
		/// A pending worldToLoad field name selects the point whose level id matches. It is then
		/// cleared so it applies only once. With no match, the point at key (0,0) is used. The
		/// chosen point is visited and this object moves onto its encounter.
		/// </summary>
		private void MapCleanStart()
		{
			if (!string.IsNullOrEmpty(GameProfileManager.Instance.gameProfile.worldToLoad.fieldName))
			{
				foreach (var item in mapManager.GeneratedDunegon)
				{
					if (GameProfileManager.Instance.gameProfile.worldToLoad.fieldName == item.Value.level.LevelId)
					{
						currentPoint = item.Value;
					}
				}
				GameProfileManager.Instance.gameProfile.worldToLoad.fieldName = string.Empty;
			}
			if (currentPoint == null)
			{
				currentPoint = mapManager.GeneratedDunegon[Vector2.zero];
			}
			currentPoint.Visit();
			gameObject.transform.position = currentPoint.encounter.transform.position;
			GameGlobals.Global.blockUserInputCinematic = false;
		}

		[ContextMenu("Spawn player")]
		private void SpawnPlayer()
		{
			for (int i = 0; i < LobbyPlayersManager.Instance.LobbyPlayers.Count; i++)
			{
				LobbyPlayer lobbyPlayer = LobbyPlayersManager.Instance.LobbyPlayers[i];
				if (lobbyPlayer.profile.storedViking == null || !lobbyPlayer.profile.storedViking.isVikingSet)
				{
					Valkyries[i].Init(lobbyPlayer.profile.valkiriaSkinName, "walk", null, lobbyPlayer);
					Valkyries[i].skeleton.gameObject.transform.localPosition = positions[LobbyPlayersManager.Instance.LobbyPlayers.Count - 1].positions[i];
				}
				else
				{
					VikingDefinition vd = ClanManager.Instance.GetSpecificViking(lobbyPlayer.profile.storedViking.VikingType, lobbyPlayer.profile.storedViking.Sex);
					Vikings[i].Init(vd.SkinName, vd.WalkingAnim, lobbyPlayer.profile.storedViking, lobbyPlayer);
					Vikings[i].skeleton.gameObject.transform.localPosition = positions[LobbyPlayersManager.Instance.LobbyPlayers.Count - 1].positions[i];
				}
			}
		}

		[ContextMenu("Spawn testBoss level")]
		private void DebugSpawnBoss()
		{
			StartCoroutine(SpawnBoss(MapManager.Instance.worldDefinition.bossLevels.ToArray()));
		}

		/// <summary>
		/// Zooms out without sound and waits 1 s. It then fires BossUnlocked, blocks input, spawns
		/// the boss point and waits 3.5 s. Finally it zooms back in and unblocks input, about 4.5 s
		/// in all. The map specification comes from the roguelike or normal variant, following
		/// itsRoguelike.
		/// </summary>
		private IEnumerator SpawnBoss(RoguliteLevelUnlockable[] levels)
		{
			ToggleZoomMode(true);

			MapManager mapManager = MapManager.Instance;
			RoguliteWorldDefinition worldDefinition = mapManager.worldDefinition;
			RoguliteMapSpecification mapSpecification = GameProfileManager.Instance.gameProfile.itsRoguelike ? worldDefinition.mapSpecificationRoguelite : worldDefinition.mapSpecification;

			yield return new WaitForSeconds(1f);

			EventHub.Invoke(this, new PlayerMapEventsArgs(PlayerMapEvents.BossUnlocked));

			GameGlobals.Global.blockUserInputCinematic = true;

			mapManager.SpawnBossPoint(levels, mapSpecification);

			yield return new WaitForSeconds(3.5f);

			ToggleZoomMode(false);
			GameGlobals.Global.blockUserInputCinematic = false;
		}

		[ContextMenu("Send event")]
		private void SendNoMorLevelsEvent()
		{
		}

		[ContextMenu("Add players to cam")]
		public void AddPlayersToCamera()
		{
			ProCamera2D.Instance.RemoveAllCameraTargets(0);
			ProCamera2D.Instance.AddCameraTargets(GetFirstPlayerTransform());
		}

		/// <summary>
		/// Returns at most one transform. Vikings are checked before Valkyries, and the array is
		/// empty when there are no lobby players or no active bound avatar.
		/// </summary>
		public Transform[] GetFirstPlayerTransform()
		{
			List<Transform> transforms = new List<Transform>();
			if (LobbyPlayersManager.Instance.LobbyPlayers.Count > 0)
			{
				foreach (var avatar in Vikings)
				{
					if (avatar.gameObject.activeInHierarchy && avatar.player != null)
					{
						transforms.Add(avatar.transform);
						return transforms.ToArray();
					}
				}
				foreach (var avatar in Valkyries)
				{
					if (avatar.gameObject.activeInHierarchy && avatar.player != null)
					{
						transforms.Add(avatar.transform);
						return transforms.ToArray();
					}
				}
			}
			return transforms.ToArray();
		}

		private void MovePlayer(MapPoint point)
		{
			// The move is allowed if either end is unlocked, the target is auto-unlockable and
			// visited, the current point is auto-unlockable, or the target has an unlocked
			// neighbour.
			if (currentPoint.unlocked ||
				point.unlocked ||
				(point.autoUnlockable && point.visited) ||
				currentPoint.autoUnlockable ||
				isPointConnectedToUnlockedPoint(point))
			{
				Vector3 target = point.encounter.transform.position;
				// Clearing currentPoint suspends map input until MoveResult sets it to
				// targetPoint.
				currentPoint = null;
				targetPoint = point;
				EventHub.Invoke(this, new PlayerMapEventsArgs(PlayerMapEvents.StartMoving));
				for (int i = 0; i < Valkyries.Length; i++)
				{
					// In each slot the valkyrie is used if it is active and bound; otherwise the
					// viking is tried.
					if (Valkyries[i].gameObject.activeInHierarchy && Valkyries[i].player != null)
					{
						Valkyries[i].MovePlayer(target, speed + speedChange.RandomValue, tweenType, MoveResult);
					}
					else if (Vikings[i].gameObject.activeInHierarchy && Vikings[i].player != null)
					{
						Vikings[i].MovePlayer(target, speed + speedChange.RandomValue, tweenType, MoveResult);
					}
				}
			}
		}

		/// <summary>
		/// Checks the four neighbours in the order up, down, left, right.
		/// </summary>
		private bool isPointConnectedToUnlockedPoint(MapPoint mapPoint)
		{
			if (mapPoint.up != null && mapPoint.up.unlocked)
			{
				return true;
			}
			else if (mapPoint.down != null && mapPoint.down.unlocked)
			{
				return true;
			}
			else if (mapPoint.left != null && mapPoint.left.unlocked)
			{
				return true;
			}
			else if (mapPoint.right != null && mapPoint.right.unlocked)
			{
				return true;
			}
			return false;
		}

		private int reachedTarget = 0;
		/// <summary>
		/// Each avatar's tween reports here once. When the count reaches the lobby player count,
		/// the move ends. For example, with two players the second callback brings the count to 2,
		/// resets it to 0 and visits targetPoint.
		/// </summary>
		private void MoveResult()
		{
			reachedTarget++;
			if (reachedTarget == LobbyPlayersManager.Instance.LobbyPlayers.Count)
			{
				EventHub.Invoke(this, new PlayerMapEventsArgs(PlayerMapEvents.StopMoving));
				reachedTarget = 0;
				currentPoint = targetPoint;
				currentPoint.Visit();
			}
		}

		public GameObject ClanPanel;
		private void Update()
		{
			if (ClanPanel == null)
			{
				Debug.LogError("MapPlayerManager.Update ClanPanel is null");
				return;
			}
			// Map input is ignored while the clan panel is open.
			if (ClanPanel.activeInHierarchy)
			{
				return;
			}

			if (currentPoint != null && !GameGlobals.Global.blockUserInput)
			{
				if (LobbyPlayersManager.Instance == null)
				{
					Debug.LogError("MapPlayerManager.Update LobbyPlayersManager.Instance is null");
					return;
				}
				List<LobbyPlayer> lobbyPlayers = LobbyPlayersManager.Instance.LobbyPlayers;

				for (int playerId = 0; playerId < lobbyPlayers.Count; playerId++)
				{
					// This is re-checked for each player, so if one player's action blocks input,
					// later players' input in the same frame is skipped.
					if (GameGlobals.Global.blockUserInput)
					{ break; }

					LobbyPlayer lobbyPlayer = lobbyPlayers[playerId];

					Player player = lobbyPlayer.InputPlayer;
					// A positive MoveForward steps up and a negative one steps down. A negative
					// MoveSideways steps left and a positive one steps right.
					if (player.GetButtonDown((int)GameGlobals.RewiredButtons.MoveForward) && currentPoint != null)
					{
						if (currentPoint.up != null)
						{
							MovePlayer(currentPoint.up);
						}
					}
					if (player.GetNegativeButtonDown((int)GameGlobals.RewiredButtons.MoveForward) && currentPoint != null)
					{
						if (currentPoint.down != null)
						{
							MovePlayer(currentPoint.down);
						}
					}
					if (player.GetNegativeButtonDown((int)GameGlobals.RewiredButtons.MoveSideways) && currentPoint != null)
					{
						if (currentPoint.left != null)
						{
							MovePlayer(currentPoint.left);
						}
					}
					if (player.GetButtonDown((int)GameGlobals.RewiredButtons.MoveSideways) && currentPoint != null)
					{
						if (currentPoint.right != null)
						{
							MovePlayer(currentPoint.right);
						}
					}
					// Only points whose level has a starting scene can be entered. On a closed
					// point the whole Update returns.
					if (player.GetButtonDown((int)GameGlobals.RewiredButtons.FireAttack) && currentPoint != null && currentPoint.level.startingLevel.SceneName != string.Empty)
					{
						if (GameProfileManager.Instance == null)
						{	Debug.LogError("MapPlayerManager.Update EnterMap GameProfileManager.Instance is null");	return; }
						if (GameProfileManager.Instance.gameProfile == null)
						{ Debug.LogError("MapPlayerManager.Update EnterMap GameProfileManager.Instance.gameProfile is null"); return; }

						if (currentPoint.closed)
						{
							return;
						}

						// With an upgrade pending, a Yes/No box appears. Yes enters the level. Any
						// other answer saves the map into the current world, fades out and loads
						// the upgrade scene.
						if (GameProfileManager.Instance.gameProfile.thereIsLevelToUpgrade)
						{
							GameGlobals.Global.blockUserInputCinematic = true;
							messageBox.ShowMessage((r) =>
							{
								if (r == MessageBox.DialogResult.Yes)
								{
									GameGlobals.Global.blockUserInputCinematic = false;
									TestToEnterSelectedPointOnMap(currentPoint, lobbyPlayer);
									return;
								}
								else
								{
									if (currentWorld == null)
									{
										Debug.LogError("EnterUpgradeMbox - Current World is null");
									}
									currentWorld.map = MapManager.Instance.Serialize(); fadeOut.TweenColor().setOnComplete(() =>
									{
										GameGlobals.Global.blockUserInputCinematic = false;
										GameGlobals.CustomSceneManager.LoadWithLoading(upgradeScreen.SceneName, false);
									});
								}


							}, lobbyPlayer, LocalizationDictionary.I.Get("menu.map.pendingUpgrade"), MessageBox.DialogType.YesNo, new string[] { "menu.map.enterLevel", "menu.map.enterUpgrade" });
						}
						else
						{
							TestToEnterSelectedPointOnMap(currentPoint, lobbyPlayer);
						}
					}
					if (player.GetButtonDown((int)GameGlobals.RewiredButtons.Back))
					{
						ToggleZoomMode();
					}
					if (player.GetButtonDown((int)GameGlobals.RewiredButtons.Start))
					{
						if (GameProfileManager.Instance == null)
						{ Debug.LogError("MapPlayerManager.Update GameProfileManager.Instance is null"); return; }
						if (GameProfileManager.Instance.gameProfile == null)
						{ Debug.LogError("MapPlayerManager.Update GameProfileManager.Instance.gameProfile is null"); return; }

						// Start opens the upgrade scene only when levels are waiting to upgrade,
						// and the map is serialized first.
						if (GameProfileManager.Instance.gameProfile.levelsToUpgrade > 0)
						{
							if (currentWorld == null)
							{
								Debug.LogError("EnterUpgrade - Current World is null");
							}
							currentWorld.map = MapManager.Instance.Serialize(); fadeOut.TweenColor().setOnComplete(() =>
							{
								GameGlobals.CustomSceneManager.LoadWithLoading(upgradeScreen.SceneName, false);
							});
						}
					}
					if (player.GetButtonDown((int)GameGlobals.RewiredButtons.LeftStickClick) && clanPanelActive)
					{
						ClanPanel.SetActive(true);
					}
					if (player.GetButtonDown((int)GameGlobals.RewiredButtons.LeftStickLeft) && clanPanelActive)
					{
						if (GameProfileManager.Instance.globalProfile.unlockedClans.Count > 1)
						{
							// Pressing left from index 0 or below wraps to the last clan. For
							// example, with 3 clans, 0 goes to 2.
							if (clanIdx <= 0)
							{
								clanIdx = GameProfileManager.Instance.globalProfile.unlockedClans.Count - 1;
							}
							else
							{
								clanIdx--;
							}
							ClanManager.Instance.SetClan(GameProfileManager.Instance.globalProfile.unlockedClans[clanIdx]);
							GameProfileManager.Instance.globalProfile.selectedClan = ClanManager.Instance.GetCurrentClan().clanName;
							RefreshClanInfo();

							EventHub.Invoke(this, new PlayerMapEventsArgs(PlayerMapEvents.ClanSwitchedOnMinipanel));
						}
					}
					if (player.GetButtonDown((int)GameGlobals.RewiredButtons.LeftStickRight) && clanPanelActive)
					{
						if (GameProfileManager.Instance.globalProfile.unlockedClans.Count > 1)
						{
							// Pressing right from the last index wraps to 0. The new clan is
							// stored as the selected clan and the panel is refreshed.
							if (clanIdx >= GameProfileManager.Instance.globalProfile.unlockedClans.Count - 1)
							{
								clanIdx = 0;
							}
							else
							{
								clanIdx++;
							}
							ClanManager.Instance.SetClan(GameProfileManager.Instance.globalProfile.unlockedClans[clanIdx]);
							GameProfileManager.Instance.globalProfile.selectedClan = ClanManager.Instance.GetCurrentClan().clanName;
							RefreshClanInfo();

							EventHub.Invoke(this, new PlayerMapEventsArgs(PlayerMapEvents.ClanSwitchedOnMinipanel));
						}
					}


					// Under the level-unlocking cheat, Select unlocks the current point and plays
					// the experience for its level class on the experience slider.
					if (player.GetButtonDown((int)GameGlobals.RewiredButtons.Select) && GameGlobals.Cheats.levelUnlocking && currentPoint != null)
					{
						currentPoint.Unlock(false);
						int exp = regionExpData.GetExp(currentPoint.level.levelClass);
						Debug.Log("adding exp for level " + exp);
						var mapExpSlider = FindObjectOfType<MapExpSlider>();
						StartCoroutine(mapExpSlider.AddExp(exp));
					}
				}
			}
		}

		/// <summary>
		/// Locked points and door points are entered directly. An unlocked ordinary point first
		/// asks to reload the level, and Yes calls CleanPlayersVikings before entering.
		/// </summary>
		private void TestToEnterSelectedPointOnMap(MapPoint currentPoint, LobbyPlayer player)
		{
			if (!currentPoint.unlocked || (currentPoint.level.doorBetweenWorlds != null && currentPoint.level.doorBetweenWorlds.ThisIsDoors))
			{
				DecideToEnterSelectedPointOnMap(currentPoint, player);
			}
			else
			{
				GameGlobals.Global.blockUserInputCinematic = true;
				messageBox.ShowMessage((r) =>
				{
					GameGlobals.Global.blockUserInputCinematic = false;
					if (r == MessageBox.DialogResult.Yes)
					{
						GameProfileManager.Instance.CleanPlayersVikings();
						DecideToEnterSelectedPointOnMap(currentPoint, player);
					}
				}, player, LocalizationDictionary.I.Get("menu.map.reload_level"), MessageBox.DialogType.YesNo, null);
			}
		}

		/// <summary>
		/// Records the level class and any entry story, then serializes the map. It chooses the
		/// scene and an optional cutscene before the level, then fades out and loads.
		/// </summary>
		private void DecideToEnterSelectedPointOnMap(MapPoint currentPoint, LobbyPlayer player)
		{
			MideRel.GameProfile gameProfile = GameProfileManager.Instance.gameProfile;
			gameProfile.currentLevelClass = currentPoint.level.levelClass.ToString();
			if (currentPoint.level.storyToAddAfterEnter != null)
			{
				gameProfile.storyStatuses.Add(currentPoint.level.storyToAddAfterEnter);
			}
			if (currentWorld == null)
			{
				Debug.LogError("EnterSelectenPointOnMap - Current World is null");
			}
			currentWorld.map = MapManager.Instance.Serialize(); string sceneToLoad = currentPoint.level.startingLevel.SceneName;

			// An unlocked door loads the map scene and sets worldToLoad right away. A locked door
			// loads its level and stores the target in worldToLoadAfterComplete.
			if (currentPoint.level.doorBetweenWorlds != null && currentPoint.level.doorBetweenWorlds.ThisIsDoors)
			{
				if (currentPoint.unlocked)
				{
					sceneToLoad = "Map";
				}
				if (string.IsNullOrEmpty(currentPoint.level.doorBetweenWorlds.targetMapName))
				{
					Debug.LogError("DoorBetweenWorlds - target MapName is empty");
				}
				if (sceneToLoad == "Map")
				{
					gameProfile.worldToLoad = new MideRel.WorldToLoad(currentPoint.level.doorBetweenWorlds.targetMapName, currentPoint.level.doorBetweenWorlds.targetFieldName);
				}
				else
				{
					gameProfile.worldToLoadAfterComplete = new MideRel.WorldToLoad(currentPoint.level.doorBetweenWorlds.targetMapName, currentPoint.level.doorBetweenWorlds.targetFieldName);
				}
			}

			LevelCutscene cutsceneBeforeLevel = null;

			gameProfile.CutscenesAfterLevel = null;
			if (gameProfile.CutscenesAfterLevel == null)
			{
				gameProfile.CutscenesAfterLevel = currentPoint.level.cutsceneAfterLevel;
			}
			// The level's own before-entry cutscene takes priority when its requirements are met;
			// otherwise the first matching world cutscene is used.
			if (cutsceneBeforeLevel == null && (currentPoint.level.cutsceneBeforeEnter != null) && (currentPoint.level.cutsceneBeforeEnter.MetRequierements(gameProfile, CutsceneTiming.BeforeLevel)))
			{
				cutsceneBeforeLevel = currentPoint.level.cutsceneBeforeEnter;
			}
			RoguliteWorldDefinition worldDefinition = MapManager.Instance.worldDefinition;
			if (cutsceneBeforeLevel == null)
			{
				foreach (var item in worldDefinition.WorldCutscenes)
				{
					if (item.MetRequierements(gameProfile, CutsceneTiming.BeforeLevel))
					{
						cutsceneBeforeLevel = item;
						break;
					}
				}
			}
			// Falls back to the first world cutscene whose after-level requirements are met.
			if (gameProfile.CutscenesAfterLevel == null)
			{
				foreach (var item in worldDefinition.WorldCutscenes)
				{
					if (item.MetRequierements(gameProfile, CutsceneTiming.AfterLevel))
					{
						gameProfile.CutscenesAfterLevel = item;
						break;
					}
				}
			}
			// When a cutscene plays first, the real scene is stored in LevelAfterCutscene and the
			// cutscene's story is added before loading.
			if (cutsceneBeforeLevel != null)
			{
				gameProfile.LevelAfterCutscene = sceneToLoad;
				gameProfile.AddStoryStatus(cutsceneBeforeLevel.storyAddAfterCutscene);
				fadeOut.TweenColor().setOnComplete(() =>
				{
					GameGlobals.CustomSceneManager.LoadWithLoading(cutsceneBeforeLevel.cutscene.SceneName, true);
				});
			}
			else
			{
				string levelToLoad = sceneToLoad;
				fadeOut.TweenColor().setOnComplete(() =>
				{
					// The second argument is true for every scene except "Map".
					GameGlobals.CustomSceneManager.LoadWithLoading(levelToLoad, levelToLoad != "Map");
				});
			}
		}

		private bool _zoomMode = false;
		/// <summary>
		/// Zooming out targets every generated encounter, and zooming in targets the first player
		/// again. skipSounds suppresses the ZoomIn and ZoomOut events.
		/// </summary>
		private void ToggleZoomMode(bool skipSounds = false)
		{
			ProCamera2D.Instance.RemoveAllCameraTargets(0);
			if (!_zoomMode)
			{
				if (!skipSounds)
					EventHub.Invoke(this, new PlayerMapEventsArgs(PlayerMapEvents.ZoomOut));

				foreach (var item in mapManager.GeneratedDunegon)
				{
					ProCamera2D.Instance.AddCameraTarget(item.Value.encounter.transform);
				}
				_zoomMode = true;
			}
			else
			{
				if (!skipSounds)
					EventHub.Invoke(this, new PlayerMapEventsArgs(PlayerMapEvents.ZoomIn));

				ProCamera2D.Instance.AddCameraTargets(GetFirstPlayerTransform());

				_zoomMode = false;
			}
		}

		public void UpdateLocalization()
		{
			// Does nothing when no clan name label is assigned.
			if (clanName == null)
			{
				return;
			}
			ClansTools.ClanDefinitonsData clanData = ClanManager.Instance.GetCurrentClan();
			clanName.text = clanData.clanDisplayName;
		}
	}

	[System.Serializable]
	public class PlayerPositions
	{
		public string players;
		public Vector2[] positions;
	}
}
