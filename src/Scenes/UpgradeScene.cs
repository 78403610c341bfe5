/*
 * Builds the upgrade screen. The skill data and resources from UpgradeAssets come first, then the
 * shared tile and skill icon prefabs, then an UpgradeScreen object whose BoardCompositeManager
 * gets a header and one board per lobby player. Each board from Board holds labels, a stats column
 * with its BoardSkillManager and icons, a runes tab, a skills tab, event sound objects and a
 * MessageBox, all placed through Child at local positions. Every board shares the same
 * SkillRuneData, tile prefab and icon prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using UpgradeRunes;

namespace Scenes
{
    /// <summary>
    /// The upgrade screen the map opens (MapPlayerManager.upgradeScreen): one board per lobby player,
    /// each with its runes and skills tabs, stat icons, board sounds and yes/no box, and the
    /// UpgradeScreen that starts the boards and returns to the map.
    /// </summary>
    public static class UpgradeScene
    {
        public const string Name = "Upgrade";

        public static void Build()
        {
            var skills = UpgradeAssets.Skills();
            UpgradeAssets.Resources(skills);
            var tile = Tile();
            var icon = SkillIcon();
            var screen = new GameObject("UpgradeScreen");
            var composite = screen.AddComponent<BoardCompositeManager>();
            composite.header = Child(screen.transform, "Header", 0, 6);
            screen.AddComponent<UpgradeScreen>().boards = composite;
            // With no LobbyPlayersManager instance the count is zero, and the screen is built with
            // no boards.
            int count = LobbyPlayersManager.Instance == null ? 0 : LobbyPlayersManager.Instance.LobbyPlayers.Count;
            for (int i = 0; i < count; i++)
            {
                composite.boards.Add(Board(screen.transform, i, skills, tile, icon));
            }
        }

        static GameObject Board(Transform parent, int index, SkillRuneData skills, GameObject tile, GameObject icon)
        {
            // Boards sit 12 units apart starting at -18: index 0 at x -18, index 1 at -6, index 2
            // at 6 and index 3 at 18. Their names start at "Board 1".
            var go = Child(parent, "Board " + (index + 1), index * 12 - 18, 0);
            var board = go.AddComponent<BoardManager>();
            board.completeTimeOut = 1;
            board.playerName = Label(go.transform, "Player", 0, 5);
            board.hintDescription = Label(go.transform, "Hint", 0, -5);
            board.skillDescription = Label(go.transform, "Description", 0, -6);
            board.stepsOnTab = Label(go.transform, "Steps", 4, 4);
            board.NewSkillIndicator = Child(go.transform, "New skill", 4, 3);
            board.NewSkillIndicator.SetActive(false);

            // The stats column at x -5 stacks the attack, defence, health, spirit and glory icons
            // from y 2 down to -2. Every icon except glory has a value label one unit to its
            // right.
            var stats = Child(go.transform, "Stats", -5, 0);
            // The BoardSkillManager sits on the stats object and gets its five board skills from
            // the shared SkillRuneData.
            UpgradeAssets.BoardSkills(stats.AddComponent<BoardSkillManager>(), skills);
            var icons = stats.AddComponent<StatsIconsLightsUp>();
            icons.attack = Sprite(stats.transform, "Attack", 0, 2).gameObject;
            icons.def = Sprite(stats.transform, "Defence", 0, 1).gameObject;
            icons.hp = Sprite(stats.transform, "Health", 0, 0).gameObject;
            icons.spirit = Sprite(stats.transform, "Spirit", 0, -1).gameObject;
            icons.glory = Sprite(stats.transform, "Glory", 0, -2).gameObject;
            icons.attackSummary = Label(stats.transform, "Attack value", 1, 2);
            icons.shieldSummary = Label(stats.transform, "Defence value", 1, 1);
            icons.hpSummary = Label(stats.transform, "Health value", 1, 0);
            icons.spiritSummary = Label(stats.transform, "Spirit value", 1, -1);

            // The runes and skills tabs both sit at the board's origin. Each keeps its contents
            // under a child of its own.
            var runes = Child(go.transform, "Runes", 0, 0).AddComponent<RunesBoardHandler>();
            runes.tile = tile;
            runes.tileParrent = Child(runes.transform, "Tiles", 0, 0);
            runes.playerColorBorder = Sprite(runes.transform, "Border", 0, 0);
            var skillTab = Child(go.transform, "Skills", 0, 0).AddComponent<SkillBoardHandler>();
            skillTab.skillsDefinition = skills;
            skillTab.skillIcon = icon;
            skillTab.skillPanel = Child(skillTab.transform, "Panel", 0, 0).transform;
            skillTab.tweenTime = 0.3f;
            skillTab.tweenType = LeanTweenType.easeOutQuad;
            // In the order of the tab handlers under the board.
            board.boardTabs.Add(new BoardTab { mode = BoardManager.BoardMode.Runes, tabAnimator = Child(go.transform, "Runes tab", -2, 4).AddComponent<Animator>() });
            board.boardTabs.Add(new BoardTab { mode = BoardManager.BoardMode.Skills, tabAnimator = Child(go.transform, "Skills tab", 2, 4).AddComponent<Animator>() });

            foreach (var ev in new[] { RuneBoardEvents.RuneForged, RuneBoardEvents.EmptyForged, RuneBoardEvents.BoardCompleted, RuneBoardEvents.TabSwitched })
            {
                // One child per event, each with an AudioSource, a SoundEffect, the event it
                // reacts to, and attachSoundFromCollection.
                var sound = Child(go.transform, "Sound " + ev, 0, 0);
                sound.AddComponent<AudioSource>();
                sound.AddComponent<SoundEffect>();
                sound.AddComponent<SoundOnRuneBoardEvent>().Event = ev;
                sound.AddComponent<attachSoundFromCollection>();
            }
            board.messageBox = MessageBox(go.transform);
            return go;
        }

        /// <summary>
        /// Builds a yes/no box. Yes reports true and No reports false through SendResult, and the
        /// panel starts inactive.
        /// </summary>
        static MessageBox MessageBox(Transform parent)
        {
            var box = Child(parent, "MessageBox", 0, 0).AddComponent<MessageBox>();
            box.panel = Child(box.transform, "Panel", 0, 0);
            box.label = Label(box.panel.transform, "Label", 0, 1);
            box.yesButton = Button(box.panel.transform, "Yes", -1);
            box.noButton = Button(box.panel.transform, "No", 1);
            box.yesButton.onClick.AddListener(() => box.SendResult(true));
            box.noButton.onClick.AddListener(() => box.SendResult(false));
            box.panel.SetActive(false);
            return box;
        }

        static RewiredButton Button(Transform parent, string name, float x)
        {
            // Buttons sit one unit left or right of the panel centre. The chained assignment makes
            // the idle sprite both the Image's starting sprite and IdleSprite.
            var button = Child(parent, name, x, 0);
            var rewired = button.AddComponent<RewiredButton>();
            rewired.changeType = RewiredButton.ChangeMode.Sprite;
            rewired.IdleSprite = button.AddComponent<Image>().sprite = UnityEngine.Sprite.Create("button");
            rewired.SelectedSprite = UnityEngine.Sprite.Create("button selected");
            rewired.label = Label(button.transform, "Label", 0, 0);
            return rewired;
        }

        /// <summary>A rune tile: the cursor and the highlight of a free neighbour are sprites over it.</summary>
        static GameObject Tile()
        {
            // Highlight and Cursor are SpriteRenderer children at the tile's centre, each with a
            // sprite named after itself. The timeout and speed pairs give the ranges 0.2 to 0.6
            // and 1 to 2.
            var prefab = EngineLoop.CreatePrefab("Tile");
            var tile = prefab.AddComponent<TileScript>();
            tile.squareTexture = UnityEngine.Sprite.Create("square");
            tile.selectColorRenderer = Sprite(prefab.transform, "Highlight", 0, 0);
            tile.playerCursor = Sprite(prefab.transform, "Cursor", 0, 0);
            tile.timeOutMin = 0.2f;
            tile.timeOutMax = 0.6f;
            tile.speedMin = 1;
            tile.speedMax = 2;
            return prefab;
        }

        static GameObject SkillIcon()
        {
            var prefab = EngineLoop.CreatePrefab("Skill icon");
            // RectTransform is added before Image on both the frame and its Icon child.
            prefab.AddComponent<RectTransform>();
            var icon = prefab.AddComponent<SkillIcon>();
            icon.rewiredButton = prefab.AddComponent<RewiredButton>();
            icon.rewiredButton.changeType = RewiredButton.ChangeMode.Sprite;
            icon.rewiredButton.IdleSprite = prefab.AddComponent<Image>().sprite = UnityEngine.Sprite.Create("skill frame");
            icon.rewiredButton.SelectedSprite = UnityEngine.Sprite.Create("skill frame selected");
            var image = Child(prefab.transform, "Icon", 0, 0);
            image.AddComponent<RectTransform>();
            icon.icon = image.AddComponent<Image>();
            // The new-skill marker sits half a unit up, and the three particle children sit at the
            // centre.
            icon.newSkillMarker = Child(prefab.transform, "New", 0, 0.5f);
            icon.disappearParticle = Child(prefab.transform, "Disappear", 0, 0).AddComponent<ParticleSystem>();
            icon.startMoveParticles = Child(prefab.transform, "Start move", 0, 0).AddComponent<ParticleSystem>();
            icon.endMoveParticles = Child(prefab.transform, "End move", 0, 0).AddComponent<ParticleSystem>();
            return prefab;
        }

        /// <summary>
        /// Parents with worldPositionStays false, so x and y are offsets from the parent and z is
        /// zero.
        /// </summary>
        internal static GameObject Child(Transform parent, string name, float x = 0, float y = 0)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static Text Label(Transform parent, string name, float x, float y)
        {
            return Child(parent, name, x, y).AddComponent<Text>();
        }

        /// <summary>
        /// Because this helper is named Sprite, it hides the type inside this class. That is why
        /// the type is written UnityEngine.Sprite throughout.
        /// </summary>
        static SpriteRenderer Sprite(Transform parent, string name, float x, float y)
        {
            var renderer = Child(parent, name, x, y).AddComponent<SpriteRenderer>();
            renderer.sprite = UnityEngine.Sprite.Create(name);
            return renderer;
        }
    }
}
