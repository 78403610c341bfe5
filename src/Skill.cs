/*
 * Defines skill rune assets and a collection of them. SkillRuneData hands out runes at random with
 * no repeats until every entry has been drawn. It also looks runes up by name and finds the rune
 * whose first prerequisite has a given name. SkillRuneDefinition fills its localized description
 * with the effect's chance and value as its SkillDescriptionType requires. It also checks whether
 * a player's skill names cover all its prerequisites.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "NewSkillRuneData")]
public class SkillRuneData : ScriptableObject
{
    [SerializeField]
    List<SkillRuneDefinition> Runes = new List<SkillRuneDefinition>();
    /// <summary>
    /// The draw bag for GetRandom is not serialized, so it starts empty and is filled from Runes on
    /// the first draw and again each time it runs out.
    /// </summary>
    List<SkillRuneDefinition> _notYetRolledRunes = new List<SkillRuneDefinition>();

    public List<SkillRuneDefinition> RuneList
    {
        get { return Runes; }
    }

    public SkillRuneDefinition this[int i]
    {
        get
        {
            return Runes[i];
        }
    }

    public int Count
    {
        get
        {
            return Runes.Count;
        }
    }

    public SkillRuneDefinition GetRandom()
    {
        return GetRandomRune();
    }
    /// <summary>
    /// Draws without repeats: with Runes A, B, C, three calls return each once in random order, and
    /// the fourth call refills the bag. Remove takes out only the first matching entry, so a rune
    /// listed twice can come up twice per cycle.
    /// </summary>
    SkillRuneDefinition GetRandomRune() 
    {
        if (_notYetRolledRunes.Count == 0) 
        {
            Init();
        }

        SkillRuneDefinition rune = _notYetRolledRunes.RandomElement();
        _notYetRolledRunes.Remove(rune);
        return rune;
    }
    void Init() 
    {
        for (int i = 0; i < Runes.Count; ++i) 
        {
            _notYetRolledRunes.Add(Runes[i]);
        }
    }

    public void Add(SkillRuneDefinition definition)
    {
        Runes.Add(definition);
    }

    /// <summary>
    /// Null entries are skipped, and entries are tried in list order, each first exactly and then
    /// ignoring case. The first entry that matches either way wins: with "fire" listed before
    /// "Fire", a lookup of "Fire" returns "fire" and logs a warning.
    /// </summary>
    public SkillRuneDefinition GetRuneByName(string name)
    {
        for (int i = 0; i < Runes.Count; ++i) {
            SkillRuneDefinition rune = Runes[i];
            if (rune == null) {
                continue;
            }

            if (rune.Name.Equals(name)) {
                return rune;
            } else if(rune.Name.ToLowerInvariant().Equals(name.ToLowerInvariant())) {
                Debug.LogWarningFormat("Weird issue with name comparison. Rune: {0}, GetName: {1}", rune.Name, name);
                return rune;
            }
            
        }
        
        return null;
    }
    /// <summary>
    /// Only the first prerequisite of each rune is compared, and the first matching rune in list
    /// order is returned, or null when none matches.
    /// </summary>
    public SkillRuneDefinition GetNextLevelRune(string name)
    {
        for(int i = 0; i < Runes.Count; ++i) {
            SkillRuneDefinition rune = Runes[i];
            if(rune.Prerequests.Count > 0 && rune.Prerequests[0].Name == name){
                return rune;
            }
        }
        return null;
    }
}

[CreateAssetMenu(fileName = "NewSkillRuneDefinition")]
[Serializable]
public class SkillRuneDefinition : ScriptableObject
{
    public string Name;
    public string DisplayName;
    public string Description;
    public SkillCategory SkillCategory;

    public EffectDefinition Effect;
    public Sprite Image;
    public Sprite RuneIcon;
    public SkillDescriptionType SkillDescriptionType;
    [SerializeField] public List<SkillRuneDefinition> Prerequests;

    /// <summary>
    /// An explicit dictionary takes precedence over the LocalizationDictionary.I singleton. With
    /// neither, an error is logged and the result is empty.
    /// </summary>
    public string GetDescription(MideRel.PlayerProfile profile, LocalizationDictionary dictionary = null)
    {
        if (LocalizationDictionary.I == null && dictionary == null) {
            Debug.LogError("SkillRuneDefinition dictionaries are null");
            return string.Empty;
        }

        LocalizationDictionary localization = dictionary == null ? LocalizationDictionary.I : dictionary;
        string descr = localization.Get(this.Description);
        
        // Each case checks the localized text with IsValidFormat against the number of arguments
        // it passes to string.Format, and it logs and returns empty when that check fails. Chances
        // use the "0%" format, so 0.25 shows as "25%".
        switch(SkillDescriptionType)
        {
            case SkillDescriptionType.None:
                if (!LocalizationDictionary.IsValidFormat(descr, 0)) {
                    Debug.LogErrorFormat("SkillRuneDefinition.GetDescription invalid format for {0}, Type: {1}, Text: {2}", Description, SkillDescriptionType, descr);
                    return string.Empty;
                }

                return descr;
            
            case SkillDescriptionType.Chance:
                if (!LocalizationDictionary.IsValidFormat(descr, 1)) {
                    Debug.LogErrorFormat("SkillRuneDefinition.GetDescription invalid format for {0}, Type: {1}, Text: {2}", Description, SkillDescriptionType, descr);
                    return string.Empty;
                }

                return string.Format(descr, Effect.GetChance(profile).ToString("0%")); 
            
            case SkillDescriptionType.Value:
                if (!LocalizationDictionary.IsValidFormat(descr, 1)) {
                    Debug.LogErrorFormat("SkillRuneDefinition.GetDescription invalid format for {0}, Type: {1}, Text: {2}", Description, SkillDescriptionType, descr);
                    return string.Empty;
                }

                return string.Format(descr, GetValueString(profile));
            
            // ChanceValue fills {0} with the chance and {1} with the value, and ValueChance below
            // swaps them.
            case SkillDescriptionType.ChanceValue:
                if (!LocalizationDictionary.IsValidFormat(descr, 2)) {
                    Debug.LogErrorFormat("SkillRuneDefinition.GetDescription invalid format for {0}, Type: {1}, Text: {2}", Description, SkillDescriptionType, descr);
                    return string.Empty;
                }

                return string.Format(descr, Effect.GetChance(profile).ToString("0%"), GetValueString(profile));
            
            case SkillDescriptionType.ValueChance:
                if (!LocalizationDictionary.IsValidFormat(descr, 2)) {
                    Debug.LogErrorFormat("SkillRuneDefinition.GetDescription invalid format for {0}, Type: {1}, Text: {2}", Description, SkillDescriptionType, descr);
                    return string.Empty;
                }

                return string.Format(descr, GetValueString(profile), Effect.GetChance(profile).ToString("0%"));

            case SkillDescriptionType.ValuePercent:
                if (!LocalizationDictionary.IsValidFormat(descr, 1)) {
                    Debug.LogErrorFormat("SkillRuneDefinition.GetDescription invalid format for {0}, Type: {1}, Text: {2}", Description, SkillDescriptionType, descr);
                    return string.Empty;
                }

                return string.Format(descr, Effect.GetValue(profile).ToString("0%"));

            // Shows the value less one as a percentage, so 1.25 becomes "25%".
            case SkillDescriptionType.ValuePercentMinusOne:
                if (!LocalizationDictionary.IsValidFormat(descr, 1)) {
                    Debug.LogErrorFormat("SkillRuneDefinition.GetDescription invalid format for {0}, Type: {1}, Text: {2}", Description, SkillDescriptionType, descr);
                    return string.Empty;
                }

                return string.Format(descr, GetValueStringMinusOnePercent(profile));

            // Any other type returns the localized text unformatted and unchecked.
            default:
                return descr;
        }
    }
    /// <summary>
    /// With a positive VikingLevelValueRatio, the value is shown as a dash-joined range from
    /// GetValue with 1 to GetValue with 4. Otherwise it is shown as the single profile value.
    /// </summary>
    string GetValueString(MideRel.PlayerProfile profile) {
        if(Effect.VikingLevelValueRatio > 0) {
            return string.Format("{0}-{1}", Effect.GetValue(profile, 1), Effect.GetValue(profile, 4));
        }

        return Effect.GetValue(profile).ToString();
    }
    string GetValueStringMinusOne(MideRel.PlayerProfile profile) {
        if(Effect.VikingLevelValueRatio > 0) {
            return string.Format("{0}-{1}", Effect.GetValue(profile, 1) - 1, Effect.GetValue(profile, 4) - 1);
        }

        return (Effect.GetValue(profile) - 1).ToString();
    }
    /// <summary>
    /// Uses the same range rule as GetValueString, but one is subtracted from each bound and the
    /// bound is shown as a percentage, so bounds 1.2 and 1.5 give "20%-50%".
    /// </summary>
    string GetValueStringMinusOnePercent(MideRel.PlayerProfile profile) {
        if(Effect.VikingLevelValueRatio > 0) {
            return string.Format("{0}-{1}", (Effect.GetValue(profile, 1) - 1).ToString("0%"), (Effect.GetValue(profile, 4) - 1).ToString("0%"));
        }

        return (Effect.GetValue(profile) - 1).ToString("0%");
    }

    bool IsTherePrerequest(){
        return Prerequests.Count > 0;
    }
    /// <summary>
    /// Returns true when there are no prerequisites. Otherwise every prerequisite's Name must
    /// appear in playerSkill, and one missing name makes the result false.
    /// </summary>
    public bool GotPrerequests(List<string> playerSkill, MideRel.Stats playerStats) {
        if(!IsTherePrerequest()) return true;

        bool answer = true;
        foreach(var i in Prerequests) {
            if(!playerSkill.Contains(i.Name)) {
                answer = false;
            }
        }
        return answer;
    }
}
