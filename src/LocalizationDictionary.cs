/*
 * Scene-persistent singleton that owns every LocalizationData, picks the active language and
 * answers lookups with a fallback to "en". Awake builds a name-to-language table from the active
 * entries, then loads the fallback and a language detected from the system setting. ChangeLanguage
 * swaps the current language and pushes the update to each registered IHaveTranslation. Get and
 * GetSprite ask the current language first, and a miss there is retried in the fallback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using System.Linq;

public class LocalizationDictionary : MonoBehaviour
{
    [SerializeField]
    private LocalizationData[] LocalizationData;
    private Dictionary<string, LocalizationData> _localizationDataDict;
    private LocalizationData FallbackLanguage;
    public LocalizationData CurrentLanguage { get; private set; }
    public static LocalizationDictionary I = null;

    /// <summary>
    /// Filters to the languages active in game, allocating a new array on every read.
    /// </summary>
    public LocalizationData[] AvailableLocalizationData
    {
        get
        {
            List<LocalizationData> l = new List<LocalizationData>();
            foreach (LocalizationData d in LocalizationData)
            {
                if (d.ActiveInGame) l.Add(d);
            }
            return l.ToArray();
        }
    }

    private List<IHaveTranslation> _fields = new List<IHaveTranslation>();

    public void Register(IHaveTranslation field) => _fields.Add(field);
    public void Unregister(IHaveTranslation field) => _fields.Remove(field);

    public void ChangeLanguage(string lang)
    {
        if (!_localizationDataDict.ContainsKey(lang))
        {
            Debug.LogError("Language not fount: " + lang);
            return;
        }

        CurrentLanguage = _localizationDataDict[lang];
        CurrentLanguage.Load();

        // Fields are notified in registration order, and null entries are skipped.
        for (int i = 0; i < _fields.Count; i++)
        {
            var field = _fields[i];
            if (field == null) continue;

            field.UpdateLocalization();
        }
    }

    /// <summary>
    /// Checks only the literal tokens {0} to {3}: all tokens below argumentCount must appear and
    /// none above it. "Wave {0} of {1}" passes for 2 but fails for 1. A token with a format suffix
    /// such as {0:D2} is not recognised. Counts outside 0 to 4 throw.
    /// </summary>
    public static bool IsValidFormat(string format, int argumentCount)
    {
        switch (argumentCount)
        {
            case 0:
                if (format.Contains("{0}") || format.Contains("{1}") || format.Contains("{2}") || format.Contains("{3}")) return false;
                return true;
            case 1:
                if (format.Contains("{1}") || format.Contains("{2}") || format.Contains("{3}")) return false;
                return format.Contains("{0}");
            case 2:
                if (format.Contains("{2}") || format.Contains("{3}")) return false;
                return format.Contains("{0}") && format.Contains("{1}");
            case 3:
                if (format.Contains("{3}")) return false;
                return format.Contains("{0}") && format.Contains("{1}") && format.Contains("{2}");
            case 4:
                return format.Contains("{0}") && format.Contains("{1}") && format.Contains("{2}") && format.Contains("{3}");
            default:
                throw new System.NotImplementedException();
        }
    }


    public string GetRandom()
    {
        string text = string.Empty;

        if (CurrentLanguage != null) text = CurrentLanguage.GetRandom();

        // An empty result means nothing was found, so the fallback is tried unless it is already
        // the current language.
        if (text == string.Empty && CurrentLanguage != FallbackLanguage)
        {
            text = FallbackLanguage.GetRandom();
        }

        return text;
    }

    public void RequestCharacters(string key)
    {
        // Requests glyphs for the translated text in the font of the current language, or of the
        // fallback when none is current.
        if (CurrentLanguage != null) CurrentLanguage.font.RequestCharactersInTexture(Get(key));
        else FallbackLanguage.font.RequestCharactersInTexture(Get(key));
    }

    public Sprite GetSprite(string key)
    {
        if (string.IsNullOrEmpty(key)) return null;

        Sprite s = null;
        if (CurrentLanguage != null) s = CurrentLanguage.GetSprite(key);
        if (s == null && CurrentLanguage != FallbackLanguage)
        {
            s = FallbackLanguage.GetSprite(key);

        }

        return s;
    }

    public string Get(string key)
    {
        if (string.IsNullOrEmpty(key)) return string.Empty;


        string text = key;
        if (CurrentLanguage != null) text = CurrentLanguage.Get(key);

        // A result equal to the key counts as a miss, even when a translation happens to equal its
        // key.
        if (text == key && CurrentLanguage != FallbackLanguage)
        {
            text = FallbackLanguage.Get(key);
        }

        return text;
    }

    public Font GetFont()
    {
        // No fallback here: the current language's font is returned as is.
        return CurrentLanguage.font;
    }

    public TextMeshProFontAndMaterials GetTMProFont()
    {
        return CurrentLanguage.TMProFont;
    }

    private void Awake()
    {
        // A second instance only logs an error, then replaces I.
        if (I != null) Debug.LogError("More than one localization dictionary in the scene.");

        I = this;

        DontDestroyOnLoad(gameObject);

        _localizationDataDict = new Dictionary<string, LocalizationData>();
        foreach (LocalizationData d in AvailableLocalizationData)
        {
            // Entries are keyed by Language, and a repeated name keeps the later entry.
            _localizationDataDict[d.Language] = d;
        }

        // An active language named "en" must exist, or this indexer throws.
        FallbackLanguage = _localizationDataDict["en"];
        FallbackLanguage.Load();
        // The current language loads after the fallback, so the fallback already has its table
        // when the current language's Load formats its sample text.
        CurrentLanguage = DetectLanguage();
        CurrentLanguage.Load();
    }

    private LocalizationData DetectLanguage()
    {
        var language = Application.systemLanguage;

        foreach (var locData in AvailableLocalizationData)
        {
            if (locData.LangCodeEnum == language) return locData;
        }

        // With no match, the first configured entry is used, whether or not it is active.
        return LocalizationData[0];
    }

    [ContextMenu("Change language to test")]
    public void ChangeLanguageToTest() => ChangeLanguage("test");

    [ContextMenu("Change language to PL")]
    public void ChangeLanguageToPl() => ChangeLanguage("pl");

    [ContextMenu("Verify CultureInfo")]
    public void VerifyCultureInfo()
    {
        // Any invalid code throws out of the loop, so the success message appears only when every
        // entry, active or not, parses.
        foreach (var ld in LocalizationData)
        {
            System.Globalization.CultureInfo.CreateSpecificCulture(ld.cultureInfoCode);
        }

        Debug.Log("Culture info ok");
    }
}
