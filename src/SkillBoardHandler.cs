/*
 * Shows a player's owned skills plus a few randomly offered new ones as a grid of icons, lets the
 * player move a selection with the input device, and lets them claim one offered skill. Init
 * rebuilds the owned icons, appends the offered ones and selects the first offered icon. Claiming
 * destroys the other offered icons, adds the skill to the profile and may apply one-time board
 * stats. It reports the skill total for an achievement and tweens the claimed icon to where the
 * first offered icon sat. The tab counts as completed once no offered icon remains, and UpdateTab
 * ignores input while the tween runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using FancyScrollView;
using Rewired;
using System;
using UpgradeRunes;

public class SkillBoardHandler : TabHandler, IBoardTabs
{
    public Transform skillPanel;
    public SkillRuneData skillsDefinition;
    public GameObject skillIcon;

    public float tweenTime;
    public LeanTweenType tweenType;
    /// <summary>
    /// While true, UpdateTab returns at once so no input is handled during the claim animation.
    /// </summary>
    private bool isTweening;

    /// <summary>
    /// Base number of offered skills; Init adds the player's additionalSkills stat.
    /// </summary>
    public int generateRandomSkills = 2;
    /// <summary>
    /// Owned skills come first in profile order, then the offered ones. Navigation treats this list
    /// as rows of iconInRow entries.
    /// </summary>
    private List<SkillIcon> _activeList = new List<SkillIcon>();
    /// <summary>
    /// -1 means no icon is selected.
    /// </summary>
    private int _currentSkillSelect = -1;
    public int iconInRow = 4;

    public void Init(LobbyPlayer player, BoardManager boardManager)
    {
        this.lobbyPlayer = player;
        this.boardManager = boardManager;

        GeneratePlayerSkillList();
        GenerateRandomList(generateRandomSkills + player.profile.stats.additionalSkills);

        if (0 < _activeList.Count)
        {
            // Selects the first offered icon, e.g. 5 owned + 2 offered gives 7 - 2 = index 5.
            _currentSkillSelect = _activeList.Count - NewSkillCount;
        }

        if (NewSkillCount > 0)
        {
            boardManager.NewSkillIndicator.SetActive(true);
        }
    }

    public void RefreshTab(bool alTabsDone)
    {
        boardManager.skillDescription.alignment = TextAnchor.UpperCenter;
        boardManager.boardSkills.LightUpStatIcon();

        // Guards against -1 or an index left stale after icons were removed.
        if (_currentSkillSelect >= 0 && _currentSkillSelect < _activeList.Count)
        {
            _activeList[_currentSkillSelect].rewiredButton.Select();
            UpdateDesc(_activeList[_currentSkillSelect].rewiredButton.customTag);
        }

        if (!alTabsDone)
        {
            if (IsCompleted())
            {
                boardManager.SetDescriptionText(LocalizationDictionary.I.Get(ItemsTypeResources.Instance.changeTabHint));
            }
            else
            {
                boardManager.SetDescriptionText(LocalizationDictionary.I.Get(ItemsTypeResources.Instance.newSkillHint));
            }
        }
    }

    public void UpdateTab()
    {
        if (isTweening)
        {
            return;
        }

        // Moving right from -1 selects index 0; deselecting happens only when something was
        // selected.
        if (lobbyPlayer.InputPlayer.GetButtonDown("MoveX") && _currentSkillSelect + 1 < _activeList.Count)
        {
            if (_currentSkillSelect >= 0)
            {
                _activeList[_currentSkillSelect].rewiredButton.Deselect();
            }

            _currentSkillSelect++;
            _activeList[_currentSkillSelect].rewiredButton.Select();
            UpdateDesc(_activeList[_currentSkillSelect].rewiredButton.customTag);
        }

        // Moving left stops at index 0.
        if (lobbyPlayer.InputPlayer.GetNegativeButtonDown("MoveX") && _currentSkillSelect > 0 && _activeList.Count > 0)
        {
            _activeList[_currentSkillSelect].rewiredButton.Deselect();
            _currentSkillSelect--;
            _activeList[_currentSkillSelect].rewiredButton.Select();
            UpdateDesc(_activeList[_currentSkillSelect].rewiredButton.customTag);
        }

        // The negative MoveY direction moves one row down. When the row below is short it clamps
        // to the last icon, e.g. with 7 icons and 4 per row, index 5 goes to 6.
        if (lobbyPlayer.InputPlayer.GetNegativeButtonDown("MoveY") && _currentSkillSelect + 1 < _activeList.Count)
        {
            if (_currentSkillSelect >= 0)
            {
                _activeList[_currentSkillSelect].rewiredButton.Deselect();
            }

            if (_currentSkillSelect + iconInRow < _activeList.Count)
            {
                _currentSkillSelect += iconInRow;
            }
            else
            {
                _currentSkillSelect = _activeList.Count - 1;
            }

            _activeList[_currentSkillSelect].rewiredButton.Select();
            UpdateDesc(_activeList[_currentSkillSelect].rewiredButton.customTag);
        }

        // The positive MoveY direction moves one row up, allowed only from the second row on.
        if (lobbyPlayer.InputPlayer.GetButtonDown("MoveY") && _currentSkillSelect > iconInRow - 1 && _activeList.Count > 0)
        {
            _activeList[_currentSkillSelect].rewiredButton.Deselect();
            _currentSkillSelect -= iconInRow;
            _activeList[_currentSkillSelect].rewiredButton.Select();
            UpdateDesc(_activeList[_currentSkillSelect].rewiredButton.customTag);
        }

        if (lobbyPlayer.InputPlayer.GetButtonDown(RewiredConsts.Action.Interact))
        {
            // Interact acts only on an offered icon; owned icons are left unchanged.
            var currentSkill = _activeList[_currentSkillSelect];

            if (currentSkill.itsNewSkill)
            {
                // The position of the first offered icon is found before the claimed icon loses
                // its flag. If the claimed icon is that first one, the target is its own position.
                Vector3 targetPos = Vector3.zero;
                foreach (var item in _activeList)
                {
                    if (item.itsNewSkill)
                    {
                        targetPos = item.GetComponent<RectTransform>().position;
                        break;
                    }
                }

                // Clearing the flag first keeps the claimed icon out of the removal list below.
                currentSkill.itsNewSkill = false;
                currentSkill.newSkillMarker.SetActive(false);

                // Removal is collected in a separate list because changing _activeList inside its
                // own foreach would throw.
                List<SkillIcon> tmpDestroList = new List<SkillIcon>();

                foreach (var item in _activeList)
                {
                    if (item.itsNewSkill)
                    {
                        tmpDestroList.Add(item);
                        // The particle is moved out of the icon before the icon is destroyed, so
                        // it is not destroyed with it and can finish playing.
                        item.disappearParticle.transform.SetParent(skillPanel.parent);
                        item.disappearParticle.Play();
                    }
                }

                foreach (var item in tmpDestroList)
                {
                    Destroy(item.gameObject);
                    _activeList.Remove(item);
                }

                currentSkill.rewiredButton.Deselect();
                currentSkill.startMoveParticles.Play();

                lobbyPlayer.profile.skills.Add(currentSkill.rewiredButton.customTag);

                var tmpSkillDef = skillsDefinition.GetRuneByName(currentSkill.rewiredButton.customTag);
                // Only board-category skills triggered once on the selection screen add their
                // stats to the profile right away.
                if (tmpSkillDef.SkillCategory == SkillCategory.Board &&
                    tmpSkillDef.Effect.EffectTriggerType == EffectTriggerType.SelectionScreenOneTime)
                {
                    lobbyPlayer.profile.stats += tmpSkillDef.Effect.Stats;
                    boardManager.boardSkills.UpdateStats();
                }

                // Reports the player's total skill count, not a single increment.
                GameProfileManager.Instance.globalProfile.achievementStats.UpdateStats(
                new DFVAchievements.AchievementStatsChangedArgs(DFVAchievements.AchievementReportType.SumValkyriaSkills, lobbyPlayer.profile.skills.Count, 0));

                var rect = currentSkill.icon.GetComponent<RectTransform>();

                isTweening = true;
                // When the icon is already in place the tween time is set to zero, so it completes
                // immediately.
                if (targetPos == rect.position)
                {
                    tweenTime = 0;
                }

                // After a claim every other offered icon is gone from the list, so the count here
                // is zero and the indicator is hidden.
                if (NewSkillCount <= 0)
                {
                    boardManager.NewSkillIndicator.SetActive(false);
                }

                LeanTween.value(this.gameObject, rect.position, targetPos, tweenTime).setEase(tweenType).setOnUpdate(
                    (Vector3 position) =>
                    {
                        rect.position = position;
                        return;
                    }).setOnComplete(
                    () =>
                    {
                        isTweening = false;
                        // The index is looked up again because the list shrank. Example: 5 owned +
                        // 3 offered, claiming index 6 removes indices 5 and 7, and the claimed
                        // icon ends at index 5.
                        _currentSkillSelect = _activeList.IndexOf(currentSkill);
                        currentSkill.rewiredButton.Select();
                        currentSkill.endMoveParticles.Play();
                        RefreshTab(false);
                        return;
                    }
                );
            }
        }
    }

    public bool IsCompleted()
    {
        return NewSkillCount == 0;
    }

    #region Helper

    /// <summary>
    /// Linear scan counting icons still flagged as new.
    /// </summary>
    public int NewSkillCount
    {
        get
        {
            var counter = 0;
            for (int i = 0; i < _activeList.Count; i++)
            {
                if (_activeList[i].itsNewSkill)
                {
                    counter++;
                }
            }
            return counter;
        }
    }

    /// <summary>
    /// Writes the title, using the rich-text title tag, and the skill's description. If other
    /// skills list this one as a prerequisite, their names follow in a smaller coloured block under
    /// a localized "unlocks" heading.
    /// </summary>
    private void UpdateDesc(string skillName)
    {
        var tmpSkill = skillsDefinition.GetRuneByName(skillName);

        boardManager.skillDescription.text = string.Format(UpgradeRunes.ItemsTypeResources.Instance.rtTagForSkillTitle, LocalizationDictionary.I.Get(tmpSkill.DisplayName)) +
            Environment.NewLine + tmpSkill.GetDescription(lobbyPlayer.profile, null);

        var requestBy = new List<String>();
        foreach (var item in skillsDefinition.RuneList)
        {
            if (item.Prerequests.Contains(tmpSkill))
            {
                requestBy.Add(item.DisplayName);
            }
        }

        if (requestBy.Count > 0)
        {
            boardManager.skillDescription.text += "\r\n<size=7><color=#46907BFF>";
            boardManager.skillDescription.text += LocalizationDictionary.I.Get("menu.upgrade_screen.help.stats.unlock");
            for (int i = 0; i < requestBy.Count; i++)
            {
                boardManager.skillDescription.text += "\n" + LocalizationDictionary.I.Get(requestBy[i]);
            }
            boardManager.skillDescription.text += "</color></size>";
        }
    }

    /// <summary>
    /// Returns an empty string when nothing is selected.
    /// </summary>
    public string GetCurrentSelectedItem()
    {
        if (_currentSkillSelect >= 0 && _currentSkillSelect <= _activeList.Count - 1)
        {
            return _activeList[_currentSkillSelect].rewiredButton.customTag;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Destroys any existing icons and rebuilds the list from the profile's skill names, dropping
    /// offered icons as well.
    /// </summary>
    public void GeneratePlayerSkillList()
    {
        foreach (SkillIcon item in _activeList)
        {
            Destroy(item.gameObject);
        }

        _activeList = new List<SkillIcon>();

        for (int i = 0; i < lobbyPlayer.profile.skills.Count; i++)
        {
            GenerateSkillIcon(lobbyPlayer.profile.skills[i]);
        }
    }

    /// <summary>
    /// The candidate pool is the skills not yet owned whose prerequisites the profile meets. Draws
    /// are without repetition. When the pool runs dry, an owned skill is put back in so the
    /// requested count is still reached. Example: 1 candidate and 2 requested gives that candidate
    /// plus one already-owned skill offered as new.
    /// </summary>
    public void GenerateRandomList(int generateSkils)
    {
        var possibleSkills = new List<string>();
        for (int i = 0; i < skillsDefinition.Count; i++)
        {
            if (!lobbyPlayer.profile.skills.Contains(skillsDefinition[i].Name) &&
                skillsDefinition[i].GotPrerequests(lobbyPlayer.profile.skills, lobbyPlayer.profile.stats))
            {
                possibleSkills.Add(skillsDefinition[i].Name);
            }
        }

        var tmpPossibleSkill = new List<string>();

        for (int i = 0; i < generateSkils; i++)
        {
            if (possibleSkills.Count == 0)
            {
                possibleSkills.Add(lobbyPlayer.profile.skills.RandomElement());
            }
            var tmpRune = possibleSkills.RandomElement();
            tmpPossibleSkill.Add(tmpRune);
            possibleSkills.Remove(tmpRune);
        }

        for (int i = 0; i < tmpPossibleSkill.Count; i++)
        {
            GenerateSkillIcon(tmpPossibleSkill[i], true);
        }

    }

    private void GenerateSkillIcon(string skillName, bool itsNew = false)
    {
        var rune = skillsDefinition.GetRuneByName(skillName);

        // An unknown name (from an old save) is logged and gets no icon.
        if (rune == null)
        {
            Debug.LogError("Skill rune definition from save not found=" + skillName);
            return;
        }

        // The icon is parented to the panel without keeping world position, so the panel's layout
        // places it.
        var go = Instantiate(skillIcon, skillPanel, false);

        var newSkillIcon = go.GetComponent<SkillIcon>();

        // The rune name stored on the button is the key that selection, description and claiming
        // look up later.
        newSkillIcon.rewiredButton.customTag = rune.Name;
        newSkillIcon.itsNewSkill = itsNew;
        newSkillIcon.newSkillMarker.SetActive(itsNew);
        newSkillIcon.icon.sprite = rune.RuneIcon;

        _activeList.Add(newSkillIcon);
    }
    #endregion

}
