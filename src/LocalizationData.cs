/*
 * Holds one language's localization. Its text asset is parsed lazily as JSON into key/string
 * pairs, sprites come from an optional SpriteLocalizationData, and a font and culture go with it.
 * Get and GetSprite trigger Load on first use. On a miss, Get returns the key itself and GetSprite
 * returns null, and LocalizationDictionary relies on these results to detect misses and fall back.
 * GetRandom draws entries that contain no format placeholders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Serialization;
using Spine;
using System.IO;
using TMPro;

[Serializable]
public class TextMeshProFontAndMaterials
{
    public TMP_FontAsset TMProFont;
    public Material[] Materials;
}

[Serializable]
class LanguageActiveOnPlatform
{
    public bool Steam;
    public bool Switch;
    public bool Xbox;
    public bool Ps4;

    public bool IsActive()
    {
        // Activity is decided by the Steam flag alone; the other platform flags are not read here.
        return Steam;
    }
}

[Serializable]
public class LocalizationData
{
    public string Language;
    [SerializeField] LanguageActiveOnPlatform activeOnPlatform;
    public bool ActiveInGame
    {
        get
        {
            return activeOnPlatform.IsActive();
        }
    }
    public string LanguageDescription;
    public TextAsset TextAsset;

    public string cultureInfoCode;
    CultureInfo _cultureInfo = null;
    public CultureInfo cultureInfo
    {
        get
        {
            // The culture is created once and cached. An unrecognised code makes
            // CreateSpecificCulture throw, and the current culture is cached instead.
            if (_cultureInfo == null)
            {
                try
                {
                    _cultureInfo = CultureInfo.CreateSpecificCulture(cultureInfoCode);
                }
                catch
                {
                    _cultureInfo = CultureInfo.CurrentCulture;
                }
            }
            return _cultureInfo;
        }
    }

    public Font font;
    public TextMeshProFontAndMaterials TMProFont;
    public SystemLanguage LangCodeEnum;
    public SpriteLocalizationData SpriteData;

    public Sprite GetSprite(string key)
    {
        if (!_loaded) Load();

        if (_spriteLocalization == null) return null;

        Sprite s = null;
        if (_spriteLocalization.TryGetValue(key, out s)) return s;

        Debug.LogError(string.Format("Sprite {0} key not found for language {1}", key, Language));
        return null;
    }

    public string Get(string key)
    {
        if (!_loaded) Load();

        // A JSON root that isn't an object leaves the table null, and every key then comes back
        // unchanged.
        if (_localization == null) return key;

        object value = null;
        if (_localization.TryGetValue(key, out value))
        {
            return (string)value;
        }

        Debug.LogError(string.Format("Translation {0} key not found for language {1}", key, Language));
        return key;
    }

    public void Load(bool force = false)
    {
        if (!force && _loaded) return;

        // The flag is set before parsing, so a failed parse is not retried unless force is passed.
        _loaded = true;

        TextReader reader = new StringReader(TextAsset.text);
        _localization = Json.Deserialize(reader) as Dictionary<string, object>;

        if (SpriteData != null) _spriteLocalization = SpriteData.Load();

        if (Application.isPlaying && font != null)
        {
            font.RequestCharactersInTexture("0123456789!?- "); //needed for local highscores
            // This lookup goes through the shared dictionary. It formats the current language's
            // string, or the fallback's while no language is current, with the sample values 1 and
            // 10.
            font.RequestCharactersInTexture(string.Format(LocalizationDictionary.I.Get("encounters.waveFinish"), 1, 10));//needed for wave finish
        }
    }

    private Dictionary<string, object> _localization;
    private Dictionary<string, Sprite> _spriteLocalization;
    private bool _loaded = false;

    private bool _madnessIsReady = false;
    private List<string> _keysToMadness;

    internal string GetRandom()
    {
        if (!_loaded) Load();

        if (!_madnessIsReady)
        {
            // The key list is copied once. Keys whose text has placeholders are removed as they
            // are found, so later calls skip them.
            _keysToMadness = new List<string>(_localization.Keys);
            _madnessIsReady = true;
        }

        bool valid = false;
        string text = string.Empty;
        while (!valid)
        {
            var i = UnityEngine.Random.Range(0, _keysToMadness.Count);
            string key = _keysToMadness[i];
            text = (string)_localization[key];
            // With zero arguments, any text holding {0} to {3} is rejected.
            valid = LocalizationDictionary.IsValidFormat(text, 0);

            if (!valid)
            {
                _keysToMadness.RemoveAt(i);
            }
        }

        return text;
    }
}
