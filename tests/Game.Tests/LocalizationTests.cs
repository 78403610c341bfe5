/*
 * Tests for the LocalizationDictionary that the Menu scene loads. They cover current and available
 * languages, lookups with English fallback, error logging for missing keys and unknown languages,
 * runtime localizer components updating on a language change, and placeholder checks through
 * IsValidFormat.
 */
using System;
using System.IO;
using System.Linq;
using Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : GameTest
{
    private static LocalizationDictionary Dictionary => LocalizationDictionary.I;

    [Fact]
    public void MenuLoadsEnglishAsCurrentAndFallbackAndASecondDictionaryLogs()
    {
        Load(GameScenes.Menu);

        Assert.Equal("en", Dictionary.CurrentLanguage.Language);
        Assert.Equal(new[] { "en", "pl" }, Dictionary.AvailableLocalizationData.Select(d => d.Language));
        Assert.Equal("Yes", Dictionary.Get("menu.yes"));

        // Instantiating a second dictionary from the prefab logs an error.
        var prefab = UnityEngine.Object.FindObjectOfType<EnsureLocalizationExists>().LocalizationDictionaryPrefab;
        var log = Logged(() => UnityEngine.Object.Instantiate(prefab));
        Assert.Contains("Error: More than one localization dictionary in the scene.", log);
    }

    [Fact]
    public void EnsureLocalizationExistsMakesOneDictionaryAcrossMenuLoads()
    {
        Load(GameScenes.Menu);
        var first = Dictionary;

        // Loading Menu again keeps the same dictionary instance and logs no duplicate.
        var log = Logged(() => Load(GameScenes.Menu, 2));

        Assert.Same(first, Dictionary);
        Assert.DoesNotContain("More than one", log);
    }

    [Fact]
    public void LookUpGivesTextSpriteAndRandomTextOfTheCurrentLanguage()
    {
        Load(GameScenes.Menu);

        Assert.Equal("Time played: {0}", Dictionary.Get("menu.game_slots.game_time"));
        Assert.Equal("logo en", Dictionary.GetSprite("menu.logo").name);
        var random = Dictionary.GetRandom();
        // The random text must be non-empty and hold no placeholders.
        Assert.True(LocalizationDictionary.IsValidFormat(random, 0));
        Assert.NotEqual("", random);
    }

    [Fact]
    public void AMissingKeyIsLoggedForEachLanguageTriedAndReturnedAsIs()
    {
        Load(GameScenes.Menu);
        Dictionary.ChangeLanguage("pl");

        string text = null;
        Sprite sprite = null;
        var log = Logged(() =>
        {
            // With Polish current, a missing text key is logged for pl and then for en and comes
            // back as the key itself. A missing sprite is logged for en and comes back null.
            text = Dictionary.Get("menu.nothing");
            sprite = Dictionary.GetSprite("menu.nothing");
        });

        Assert.Equal("menu.nothing", text);
        Assert.Null(sprite);
        Assert.Contains("Error: Translation menu.nothing key not found for language pl", log);
        Assert.Contains("Error: Translation menu.nothing key not found for language en", log);
        Assert.Contains("Error: Sprite menu.nothing key not found for language en", log);
    }

    [Fact]
    public void AKeyTheCurrentLanguageLacksComesFromEnglish()
    {
        Load(GameScenes.Menu);
        var polish = Dictionary.AvailableLocalizationData.Single(d => d.Language == "pl");
        // The Polish data is cut down to menu.yes alone, so menu.no must fall back to English.
        polish.TextAsset = new TextAsset("{\"menu.yes\": \"Tak\"}");

        Dictionary.ChangeLanguage("pl");

        Assert.Equal("Tak", Dictionary.Get("menu.yes"));
        Assert.Equal("No", Dictionary.Get("menu.no"));
    }

    [Fact]
    public void ChangingLanguageUpdatesEveryRegisteredField()
    {
        Load(GameScenes.Menu, 3); // the start has gone on to the Loading scene, which the labels then stay in
        var go = new GameObject("Labels");
        var text = go.AddComponent<Text>();
        go.AddComponent<RuntimeLocalizeField>().Key = "menu.yes";
        var tmp = new GameObject("Tmp").AddComponent<TextMeshProUGUI>();
        tmp.gameObject.AddComponent<RuntimeLocalizeFieldTMPro>().Key = "menu.no";
        var mesh = new GameObject("Mesh").AddComponent<TextMesh>();
        mesh.gameObject.AddComponent<RuntimeLocalizeFieldTextMesh>().Key = "menu.cancel";
        var image = new GameObject("Logo").AddComponent<SpriteRenderer>();
        image.gameObject.AddComponent<RuntimeLocalizeImage>().Key = "menu.logo";
        // One frame lets each localizer component fill its target from its key.
        Frames(1);
        Assert.Equal(new[] { "Yes", "No", "Cancel", "logo en" }, new[] { text.text, tmp.text, mesh.text, image.sprite.name });

        // Changing the language updates every registered field at once, without running a frame.
        Dictionary.ChangeLanguage("pl");

        Assert.Equal(new[] { "Tak", "Nie", "Anuluj", "logo pl" }, new[] { text.text, tmp.text, mesh.text, image.sprite.name });
    }

    [Fact]
    public void AnUnknownLanguageIsLoggedAndChangesNothing()
    {
        Load(GameScenes.Menu);
        var text = new GameObject("Label").AddComponent<Text>();
        text.gameObject.AddComponent<RuntimeLocalizeField>().Key = "menu.yes";

        // An unknown language is logged and leaves the current language and the field's text
        // unchanged.
        var log = Logged(() => Dictionary.ChangeLanguage("xx"));

        Assert.Contains("Error: Language not fount: xx", log);
        Assert.Equal("en", Dictionary.CurrentLanguage.Language);
        Assert.Equal("Yes", text.text);
    }

    [Fact]
    public void IsValidFormatWantsExactlyThePlaceholdersUpToThree()
    {
        Assert.True(LocalizationDictionary.IsValidFormat("plain", 0));
        // A placeholder that the expected count does not allow makes the string invalid.
        Assert.False(LocalizationDictionary.IsValidFormat("{3}", 0));
        Assert.True(LocalizationDictionary.IsValidFormat("{1} of {0}", 2));
        // With 2 expected, a missing {1} is invalid, and so is an extra {2}.
        Assert.False(LocalizationDictionary.IsValidFormat("{0}", 2));
        Assert.False(LocalizationDictionary.IsValidFormat("{0} {1} {2}", 2));
        Assert.True(LocalizationDictionary.IsValidFormat("{0}{1}{2}{3}", 4));
        // Asking for 5 placeholders throws NotImplementedException instead of returning a result.
        Assert.Throws<NotImplementedException>(() => LocalizationDictionary.IsValidFormat("{4}", 5));
    }
}
