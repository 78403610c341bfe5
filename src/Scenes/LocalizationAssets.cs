/*
 * Builds the localization prefab: a LocalizationDictionary holding English and Polish data, each
 * with its text read from data/<code>.json under the program's base directory and one logo sprite
 * keyed menu.logo, both sharing one font. The prefab is handed to a new EnsureLocalizationExists
 * object. SetField, the reflection setter the other scene builders also call, lives here.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Scenes
{
    /// <summary>
    /// The localization dictionary prefab, one LocalizationData per language file in data/, and the
    /// EnsureLocalizationExists that instantiates the prefab once.
    /// </summary>
    public static class LocalizationAssets
    {
        public static void Build()
        {
            var font = new Font { name = "Default Font" };
            var prefab = EngineLoop.CreatePrefab("LocalizationDictionary");
            SetField(prefab.AddComponent<LocalizationDictionary>(), "LocalizationData", new[]
            {
                Language("en", "English", "en-US", SystemLanguage.English, font),
                Language("pl", "Polski", "pl-PL", SystemLanguage.Polish, font)
            });
            new GameObject("EnsureLocalizationExists").AddComponent<EnsureLocalizationExists>().LocalizationDictionaryPrefab = prefab;
        }

        private static LocalizationData Language(string code, string description, string culture, SystemLanguage language, Font font)
        {
            var sprites = ScriptableObject.CreateInstance<SpriteLocalizationData>();
            sprites.name = "Sprites " + code;
            sprites.Entries.Add(new SpriteLocalizationEntry { Key = "menu.logo", Sprite = Sprite.Create("logo " + code) });
            var data = new LocalizationData
            {
                Language = code,
                LanguageDescription = description,
                TextAsset = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", code + ".json"))) { name = code },
                cultureInfoCode = culture,
                font = font,
                LangCodeEnum = language,
                SpriteData = sprites
            };
            SetField(data, "activeOnPlatform", new LanguageActiveOnPlatform { Steam = true });
            return data;
        }

        internal static void SetField(object target, string name, object value)
        {
            // GetField here finds only non-public instance fields, and not a base class's private
            // ones; for any other name it returns null and SetValue then throws
            // NullReferenceException.
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
