using System;
using Rewired.Integration.UnityUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Scenes.MapScene;

namespace Scenes
{
    /// <summary>
    /// The Map scene's clan panel: a slot per clan of the ClanManager prefab (in its order) whose
    /// selection focuses it on the panel, left and right moving between them, the clan's name,
    /// description and button hint, the coins, a viking panel per viking type a clan can hold and the
    /// loading sign; with it the scene's EventSystem with the Rewired UI input module, and the popup
    /// that offers a retry when a save fails.
    /// </summary>
    public static class ClanPanelAssets
    {
        public static void Build(GameObject root, Transform canvas)
        {
            var events = new GameObject("EventSystem");
            events.AddComponent<EventSystem>();
            events.AddComponent<RewiredStandaloneInputModule>();

            root.AddComponent<Image>().sprite = Sprite.Create("clan panel");
            var panel = root.AddComponent<ClanPanel>();
            Label(root.transform, "Title", "", new Vector2(0, 400)).gameObject.AddComponent<RuntimeLocalizeField>().Key = "menu.map.key_hint.Clans";
            for (int i = 0; i < 3; i++)
            {
                panel.Clans.Add(Icon(root.transform, i, panel));
            }
            for (int i = 0; i < panel.Clans.Count; i++)
            {
                panel.Clans[i].myButton.navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnLeft = i > 0 ? panel.Clans[i - 1].myButton : null,
                    selectOnRight = i < panel.Clans.Count - 1 ? panel.Clans[i + 1].myButton : null
                };
            }
            panel.clanNameLabel = Label(root.transform, "ClanName", "", new Vector2(0, 60));
            panel.clanDescriptionLabel = Label(root.transform, "ClanDescription", "", new Vector2(0, 0));
            panel.buttonHint = Label(root.transform, "ButtonHint", "", new Vector2(0, -60));
            var coins = UI(root.transform, "Coins", new Vector2(600, 400));
            coins.AddComponent<Image>().sprite = Sprite.Create("coin");
            panel.coins = Label(coins.transform, "Value", "", new Vector2(60, 0));
            for (int i = 0; i < 3; i++)
            {
                var viking = UI(root.transform, "Viking " + (i + 1), new Vector2(-500 + 500 * i, -250)).AddComponent<VikingClanPanel>();
                viking.Avatar1 = Picture(viking.transform, "Avatar1", "", new Vector2(-60, 60));
                viking.Avatar2 = Picture(viking.transform, "Avatar2", "", new Vector2(60, 60));
                viking.vikingName = Label(viking.transform, "Name", "", new Vector2(0, -20));
                viking.descr = Label(viking.transform, "Description", "", new Vector2(0, -60));
                viking.gameObject.SetActive(false);
                panel.VikingPanels.Add(viking);
            }
            panel.loadingValknut = Picture(root.transform, "LoadingValknut", "valknut", new Vector2(800, -450)).gameObject;

            SaveFailed(canvas);
        }

        /// <summary>A clan slot: its button and background, the clan's image, the price tag and the active mark.</summary>
        static ClanIcon Icon(Transform parent, int index, ClanPanel panel)
        {
            var slot = UI(parent, "Clan " + (index + 1), new Vector2(-300 + 300 * index, 200));
            slot.AddComponent<Image>().sprite = Sprite.Create("clan slot");
            var icon = slot.AddComponent<ClanIcon>();
            icon.background = slot.GetComponent<Image>();
            icon.myButton = slot.AddComponent<Button>();
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.Select };
            entry.callback.AddListener(e => panel.CurrentSelected(icon));
            slot.AddComponent<EventTrigger>().triggers.Add(entry);
            icon.image = Picture(slot.transform, "Image", "", Vector2.zero);
            icon.price = Label(Picture(slot.transform, "Price", "coin", new Vector2(0, -100)).transform, "Value", "", new Vector2(40, 0));
            icon.activeMark = Picture(slot.transform, "ActiveMark", "clan active", new Vector2(0, 100)).gameObject;
            icon.unlockedColor = Color.white;
            icon.lockedColor = new Color(0.5f, 0.5f, 0.5f, 1);
            icon.noDiscoveredColor = Color.black;
            icon.noDiscoveredBkgColor = new Color(0.3f, 0.3f, 0.3f, 1);
            return icon;
        }

        /// <summary>
        /// SaveFailedIndicator's popup, hidden until shown, with a panel for a damaged global profile
        /// (Ok) and one for a failed save (Try again). Nothing else makes it the shared instance.
        /// </summary>
        static void SaveFailed(Transform canvas)
        {
            var indicator = UI(canvas, "SaveFailedIndicator", Vector2.zero).AddComponent<SaveFailedIndicator>();
            indicator.CorruptedGlobal = Popup(indicator.transform, "CorruptedGlobal", "menu.save_failed.corrupted_global", "menu.ok", indicator.OnOk);
            indicator.UnableToSave = Popup(indicator.transform, "UnableToSave", "menu.save_failed.unable", "menu.save_failed.try_again", indicator.OnTryAgain);
            indicator.CreateSingleton();
            indicator.gameObject.SetActive(false);
        }

        static GameObject Popup(Transform parent, string name, string message, string button, Action click)
        {
            var popup = Picture(parent, name, "popup", Vector2.zero).gameObject;
            Label(popup.transform, "Message", "", new Vector2(0, 50)).gameObject.AddComponent<RuntimeLocalizeField>().Key = message;
            var press = Label(popup.transform, "Button", "", new Vector2(0, -50));
            press.gameObject.AddComponent<RuntimeLocalizeField>().Key = button;
            press.gameObject.AddComponent<Button>().onClick.AddListener(() => click());
            return popup;
        }

        static Image Picture(Transform parent, string name, string sprite, Vector2 position)
        {
            var image = UI(parent, name, position).AddComponent<Image>();
            image.sprite = sprite.Length > 0 ? Sprite.Create(sprite) : null;
            return image;
        }
    }
}
