/*
 * Holds the clan chosen for play, survives scene loads, and answers viking lookups by reading the
 * chosen clan's definition asset. The first instance to reach Awake becomes the shared Instance,
 * and later copies destroy themselves. A clan is picked by asset, by index into availableClans or
 * by name, and the lookup methods then read from that clan. Specific lookups fall back to a global
 * clan asset when the chosen clan has no viking of the asked type and sex.
 */
using System.Collections.Generic;
using UnityEngine;
using ClansTools;
using static GameGlobals.EnumerableExtension;

public class ClanManager : MonoBehaviour
{
    public static ClanManager Instance;

    [SerializeField]
    private ClanDefinitonsData _currentClan;

    [SerializeField]
    private ClanDefinitonsData _fallbackGlobalClan;
    public ClanDefinitonsData[] availableClans;

    public List<string> VikingSlotsToColor;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }else
        {
            Destroy(gameObject);
        }
    }

    public void SetClan(ClanDefinitonsData clan)
    {
        _currentClan = clan;
    }

    /// <summary>
    /// An out-of-range index only logs an error and leaves the current clan unchanged.
    /// </summary>
    public void SetClan(int clanId)
    {
        if (clanId < 0 || clanId >= availableClans.Length)
        {
            Debug.LogError("not enought clan for id " + clanId);
        }
        else
        {
            SetClan(availableClans[clanId]);
        }
    }

    /// <summary>
    /// The first clan whose clanName matches wins; with no match nothing changes and nothing is
    /// logged.
    /// </summary>
    public void SetClan(string clanName)
    {
        for (int i = 0; i < availableClans.Length; i++)
        {
            if (availableClans[i].clanName == clanName)
            {
                SetClan(availableClans[i]);
                return;
            }
        }
    }

    /// <summary>
    /// Callers get the clan's own list instance, so changes they make alter the asset's data.
    /// </summary>
    public List<VikingDefinition> GetClanVikings()
    {
        return _currentClan.Vikings;
    }

    /// <summary>
    /// The result can still be null when the fallback clan has no match either.
    /// </summary>
    public VikingDefinition GetSpecificViking(VikingTypes type, VikingSex sex)
    {
        VikingDefinition viking = _currentClan.GetSpecificViking(type, sex);

        if (viking == null)
        {
            viking = _fallbackGlobalClan.GetSpecificViking(type, sex);
        }

        return viking; 
    }

    /// <summary>
    /// When both lookups fail, clan is set to the fallback clan and the returned viking is null.
    /// </summary>
    public VikingDefinition GetSpecificViking(VikingTypes type, VikingSex sex, out ClanDefinitonsData clan)
    {
        VikingDefinition viking = _currentClan.GetSpecificViking(type, sex);

        if (viking == null)
        {
            viking = _fallbackGlobalClan.GetSpecificViking(type, sex);
            clan = _fallbackGlobalClan;
        }
        else
        {
            clan = _currentClan;
        }

        return viking;
    }

    /// <summary>
    /// INVALID is the default and means no type is excluded.
    /// </summary>
    public VikingDefinition GetRandomViking(VikingTypes except = VikingTypes.INVALID)
    {
        if (except == VikingTypes.INVALID)
        {
            return _currentClan.GetRandomViking();
        }
        else
        {
            return _currentClan.GetRandomViking(except);
        }
    }

    public ClanDefinitonsData GetCurrentClan()
    {
        return _currentClan;
    }
}
