/*
 * Shows and animates the player's experience bar on the map screen. On start it restores the bar's
 * range and value from the saved profile, then gathers the glory every lobby player earned in the
 * last level and clears their statistics. After a short delay it tweens the bar upward. Each tween
 * step saves the value to the profile, and on crossing the bar's maximum it raises the level and
 * moves the range to the next milestone pair.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class MapExpSlider : MonoBehaviour, IHaveEventHub<MapExpSlider, GloryBarEventArgs, GloryBarEvents>
{
    DualSlider slider;

    public Text expLabel;
    public ExpCalculation expCalc;
    public GameObject upgradeButtonHint;
    CultureInfo cultureInfo;
    //debug only
    [Header("Debug only")]
    public List<float> expTable = new List<float>();
    public int addedExp;
    public LeanTweenType tweenType = LeanTweenType.easeInOutCubic;
    public float time = 1;
    public EventHub<MapExpSlider, GloryBarEventArgs, GloryBarEvents> _eventHub = new EventHub<MapExpSlider, GloryBarEventArgs, GloryBarEvents>();
    public EventHub<MapExpSlider, GloryBarEventArgs, GloryBarEvents> EventHub
    {
        get { return _eventHub; }
    }


    // Use this for initialization
    void Start()
    {
        GameProfileManager.Instance.gameProfile.thereIsLevelToUpgrade = false;
        slider = GetComponent<DualSlider>();

        if (GameProfileManager.Instance.gameProfile.levelsToUpgrade > 0)
            upgradeButtonHint.SetActive(true);
        else
            upgradeButtonHint.SetActive(false);

        
        // Glory is summed and each player's statistics object is replaced, so a later run does not
        // sum these statistics again.
        int collectedGloryFromLevel = 0;
        foreach (LobbyPlayer player in LobbyPlayersManager.Instance.LobbyPlayers)
        {
            collectedGloryFromLevel += player.profile.levelStatistics.collectedGlorry;
            player.profile.levelStatistics = new MideRel.LevelStatistics();
        }

        int lvl = GameProfileManager.Instance.gameProfile.valkyrieLevel;

        // The bar spans from this level's milestone to the next; level 0 starts at 0, so a new
        // profile fills toward 8000.
        if (lvl == 0)
        {
            slider.minValue = 0;
            slider.maxValue = expCalc.CalculateMilestone(lvl + 1);
        }
        else
        {
            slider.minValue = expCalc.CalculateMilestone(lvl);
            slider.maxValue = expCalc.CalculateMilestone(lvl + 1);
        }

        slider.value = GameProfileManager.Instance.gameProfile.expSliderValue;

        cultureInfo = LocalizationDictionary.I.CurrentLanguage.cultureInfo;
        expLabel.text = Mathf.Floor(slider.value).ToString("#,0", cultureInfo) + "/" + Mathf.Floor(slider.maxValue).ToString("#,0", cultureInfo);

        // The flag is computed before the tween, from the total the tween will reach, so it does
        // not wait for the animation.
        GameProfileManager.Instance.gameProfile.thereIsLevelToUpgrade = Mathf.Floor(slider.value) + collectedGloryFromLevel >= Mathf.Floor(slider.maxValue);

        StartCoroutine(AddExp(collectedGloryFromLevel));
    }

    [ContextMenu("Recalculate exp table")]
    void PopulateExpTable()
    {
        // Fills 29 entries, levels 1 to 29, for viewing in the inspector.
        expTable.Clear();
        for (int i = 1; i < 30; i++)
        {
            expTable.Add(expCalc.CalculateMilestone(i));
        }
    }

    [ContextMenu("add exp")]
    void Test()
    {
        StartCoroutine(AddExp(addedExp));
    }

    public IEnumerator AddExp(int value)
    {
        yield return new WaitForSeconds(1.5f);

        if (value > 0)
        {
            EventHub.Invoke(this, new GloryBarEventArgs(GloryBarEvents.GloryAdded), GloryBarEvents.GloryAdded);

            // The tween starts from the bar's current value and calls SliderOnUpdate on each step
            // for time seconds.
            LeanTween.value(gameObject, SliderOnUpdate, slider.value, slider.value + value, time).setEase(tweenType).setOnComplete(() => SaveExpSlider());
        }
    }

    void SaveExpSlider()
    {
    }

    void SliderOnUpdate(float value)
    {
        slider.value = value;
        GameProfileManager.Instance.gameProfile.expSliderValue = value;

        // Milestones are cumulative, so the old maximum becomes the new minimum: at level 0 with
        // value 7000 and 3000 glory, reaching 8000 gives level 1 and a 8000–20500 bar, and the
        // tween ends at 10000. At most one level is gained per call.
        if (value >= slider.maxValue)
        {
            EventHub.Invoke(this, new GloryBarEventArgs(GloryBarEvents.NewLevel));

            slider.minValue = slider.maxValue;
            GameProfileManager.Instance.gameProfile.valkyrieLevel++;
            GameProfileManager.Instance.gameProfile.levelsToUpgrade++;
            slider.maxValue = expCalc.CalculateMilestone(GameProfileManager.Instance.gameProfile.valkyrieLevel + 1);
        }

        expLabel.text = Mathf.Floor(slider.value).ToString("#,0", cultureInfo) + "/" + Mathf.Floor(slider.maxValue).ToString("#,0", cultureInfo);
    }
}
