/*
 * Builds and runs a 6 by 6 rune-digging board for one lobby player. Init fills a bag of block
 * types, deals them onto tiles keyed by grid position, records each tile's neighbour types and
 * shows the step count. UpdateTab is then polled: before the first dig the cursor roams the whole
 * board, and afterwards it may only step one tile away from the last dug tile onto an undug tile.
 * Each dig spends a step, adds stats through the board skills and highlights the next reachable
 * tiles. The board completes when steps run out or no neighbour is open, and unclaimed runes then
 * fade.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using MideRel;
using Rewired;
using System;
using GameGlobals;
using UpgradeRunes;

public class RunesBoardHandler : TabHandler, IBoardTabs
{
    public GameObject tile;
    public GameObject tileParrent;
    public SpriteRenderer playerColorBorder;
    /// <summary>
    /// Keys are local positions (column - 2, row - 2), so both axes run from -2 to 3. Neighbour
    /// lookups add unit vectors to a key and rely on these exact integer values.
    /// </summary>
    public Dictionary<Vector2, GameObject> tileCollection = new Dictionary<Vector2, GameObject>();
    private TileScript _currentTile;
    /// <summary>
    /// Position of the last dug tile; after the first dig, every cursor move is measured from here
    /// rather than from the current selection.
    /// </summary>
    private Vector2 _startingPossition;
    /// <summary>
    /// Centre of the ring of highlighted tiles, kept so the next dig or completion can clear that
    /// ring.
    /// </summary>
    private Vector2 _deMarkPosition;
    private bool _tabCompleted;
    private bool _isFirstDig = true;
    public Vector2 currentSelect = new Vector2(0, 0);
    /// <summary>
    /// Starts at a position that is not a board key, so the first UpdateTab sees a change and marks
    /// the cursor on the starting tile.
    /// </summary>
    private Vector2 _previousSelect = new Vector2(100, 100);
    /// <summary>
    /// Starts equal to the total steps and drops only on empty digs, so it reaches zero only if
    /// every step went to an empty rune.
    /// </summary>
    private int neededEmptyForAchievements;

    [Header("Generowanie run")]
    public float numberOfEmptyBlocks = 10;
    public float numberOfEachKingBlocks = 5;

    /// <summary>
    /// Base number of digs; Init adds the player's boardSteps stat, e.g. a stat of 2 gives 9 digs.
    /// </summary>
    private int boardSteps = 7;
    private bool _refreshDesc = true;

    public void Init(LobbyPlayer player, BoardManager boardManager)
    {
        boardSteps += player.profile.stats.boardSteps;
        neededEmptyForAchievements = boardSteps;

        this.lobbyPlayer = player;
        this.boardManager = boardManager;

        List<BlockType> setOfRunes = new List<BlockType>();

        for (int i = 0; i < numberOfEmptyBlocks; i++)
        {
            setOfRunes.Add(BlockType.Empty);
        }

        for (int i = 0; i < numberOfEachKingBlocks; i++)
        {
            setOfRunes.Add(BlockType.Attack);
            setOfRunes.Add(BlockType.Health);
            setOfRunes.Add(BlockType.Spirit);
            setOfRunes.Add(BlockType.Defence);
        }

        // Tops the bag up with random types (Empty included) until it holds 37 entries, one more
        // than the 36 tiles. With the defaults 10 + 5 * 4 = 30 fixed entries, so 7 random ones are
        // added. If the fixed entries already reach 37, none are added and the extras are never
        // dealt.
        for (int i = setOfRunes.Count; i < 6 * 6 + 1; i++)
        {
            BlockType newRune = Enum.GetValues(typeof(UpgradeRunes.BlockType)).Cast<UpgradeRunes.BlockType>().PickRandom();
            setOfRunes.Add(newRune);
        }

        for (int j = 0; j < 6; j++) //columns
        {
            for (int k = 0; k < 6; k++)  //rows
            {
                GameObject tmpTile = Instantiate(tile);
                tmpTile.transform.SetParent(tileParrent.transform);
                // j is the column (x) and k the row (y); the offset of 2 places the grid from -2
                // to 3 on each axis.
                Vector2 spawnPos = new Vector2(j - 2, k - 2);
                tmpTile.transform.localPosition = spawnPos;
                tmpTile.transform.localScale = new Vector3(1, 1, 1);
                tmpTile.transform.localEulerAngles = Vector3.zero;

                TileScript tmpTileScript = tmpTile.GetComponent<TileScript>();
                // Draws without replacement; removing one matching value shrinks the bag by one,
                // so each entry is dealt at most once.
                BlockType tmpRune = setOfRunes.PickRandom();
                setOfRunes.Remove(tmpRune);

                // Stat runes carry strength 10 and empty blocks 0.
                int strenght = 10;
                if (tmpRune == BlockType.Empty)
                {
                    strenght = 0;
                }

                tmpTileScript.currentBlock = new Block(0, tmpRune, strenght);
                tmpTileScript.Init();

                tileCollection.Add(spawnPos, tmpTile);
            }
        }

        // Only positions on the board contribute, so corner tiles record 2 neighbour types, edge
        // tiles 3 and inner tiles 4.
        foreach (KeyValuePair<Vector2, GameObject> item in tileCollection)
        {
            var tmpScript = item.Value.GetComponent<TileScript>();
            Block left = GetNeighbour(item.Key + Vector2.left);
            Block right = GetNeighbour(item.Key + Vector2.right);
            Block up = GetNeighbour(item.Key + Vector2.up);
            Block down = GetNeighbour(item.Key + Vector2.down);
            if (left != null) { tmpScript.neighbours.Add(left.type); }
            if (right != null) { tmpScript.neighbours.Add(right.type); }
            if (up != null) { tmpScript.neighbours.Add(up.type); }
            if (down != null) { tmpScript.neighbours.Add(down.type); }
        }

        // The cursor starts on (0,0), an inner tile, since keys run from -2 to 3.
        _currentTile = tileCollection[currentSelect].GetComponent<TileScript>();
        boardManager.boardSkills.LightUpStatIcon();

        playerColorBorder.color = player.color;

        boardManager.boardSkills.UpdateStats();

        boardManager.stepsOnTab.text = boardSteps.ToString();
    }

    private Block GetNeighbour(Vector2 pos)
    {
        if (tileCollection.ContainsKey(pos))
        {
            return tileCollection[pos].GetComponent<TileScript>().currentBlock;
        }
        else
        {
            return null;
        }
    }

    public void UpdateTab()
    {
        // Input is handled only while steps remain and the board is not completed; after that the
        // tab stays frozen.
        if (boardSteps > 0 && !_tabCompleted)
        {
            // Each direction is tested on its own. Before the first dig, several presses in one
            // frame chain from the updated selection. After it, each press is measured from the
            // last dug tile, so the last press wins.
            if (lobbyPlayer.InputPlayer.GetButtonDown(RewiredConsts.Action.MoveX))
            {
                currentSelect = TestTileCollection(new Vector2(1, 0));
            }
            if (lobbyPlayer.InputPlayer.GetNegativeButtonDown(RewiredConsts.Action.MoveX))
            {
                currentSelect = TestTileCollection(new Vector2(-1, 0));
            }
            if (lobbyPlayer.InputPlayer.GetButtonDown(RewiredConsts.Action.MoveY))
            {
                currentSelect = TestTileCollection(new Vector2(0, 1));
            }
            if (lobbyPlayer.InputPlayer.GetNegativeButtonDown(RewiredConsts.Action.MoveY))
            {
                currentSelect = TestTileCollection(new Vector2(0, -1));
            }

            // Moving the selection deselects the old tile inside TestTileCollection; here only the
            // new tile is marked and the description is flagged for refresh.
            if (currentSelect != _previousSelect)
            {
                _refreshDesc = true;
                _currentTile = tileCollection[currentSelect].GetComponent<TileScript>();
                _currentTile.MarkCursor();
                _previousSelect = currentSelect;
            }

            // Only an undug tile can be dug. Right after a dig the cursor sits on a taken tile, so
            // Interact does nothing until the player moves.
            if (_currentTile != null && _currentTile.tileState == TileState.Empty && lobbyPlayer.InputPlayer.GetButtonDown(RewiredConsts.Action.Interact))
            {
                _refreshDesc = true;
                _startingPossition = currentSelect;
                _isFirstDig = false;
                _currentTile.Dig(lobbyPlayer.color, boardManager.boardSkills.PlayerHasEmptyStatSkill);

                // Stats are added after Dig, so the tile is already marked taken when the board
                // skills read it.
                boardManager.boardSkills.AddStats(_currentTile);
                boardSteps--;
                boardManager.boardSkills.LightUpStatIcon();

                if (_currentTile.currentBlock.type != BlockType.Empty)
                {
                    boardManager.SendEvent(RuneBoardEvents.RuneForged);
                }
                else
                {
                    boardManager.SendEvent(RuneBoardEvents.EmptyForged);
                    neededEmptyForAchievements--;
                }

                // Clears the highlight ring around the previous dig before a new ring is drawn
                // around this one.
                MarkAvailableSpotsAround(_deMarkPosition, false);

                if (boardSteps > 0)
                {
                    boardManager.stepsOnTab.text = boardSteps.ToString();
                    // Drawing the ring can itself complete the board when none of the four
                    // neighbours is still undug.
                    MarkAvailableSpotsAround(currentSelect);
                }
                else
                {
                    CompleteBoard();
                }
            }

            // Refreshes the description at most once per frame, no matter how many changes flagged
            // it.
            if (!_tabCompleted && _refreshDesc)
            {
                _refreshDesc = false;
                RefreshDescription();
            }
        }
    }

    /// <summary>
    /// Builds the hint line. A completed board shows the change-tab hint. Otherwise the selected
    /// undug tile's description is shown, followed by the starting hint before the first dig or the
    /// moves-left text after it.
    /// </summary>
    private void RefreshDescription()
    {
        string desc = string.Empty;

        if (_tabCompleted)
        {
            boardManager.skillDescription.text = string.Empty;
            desc = LocalizationDictionary.I.Get(ItemsTypeResources.Instance.changeTabHint);
        }
        else
        {
            if (_currentTile != null && _currentTile.tileState != TileState.Taken)
            {
                boardManager.UpdateTileDesc(_currentTile);
            }
            else
            {
                boardManager.skillDescription.text = string.Empty;
            }

            boardManager.stepsOnTab.text = boardSteps.ToString();

            if (_isFirstDig)
            {
                desc = LocalizationDictionary.I.Get(ItemsTypeResources.Instance.startingHint);
            }
            else
            {
                // The moves-left format takes two arguments; the second is passed as an empty
                // string.
                desc = string.Format(LocalizationDictionary.I.Get(ItemsTypeResources.Instance.movesLeft), boardSteps.ToString(), string.Empty);
            }
        }

        boardManager.SetDescriptionText(desc);
    }

    /// <summary>
    /// Returns 1 when it changed a tile's highlight and 0 otherwise. Activating counts only undug
    /// tiles; deactivating clears any tile on the board. Positions off the board always return 0.
    /// </summary>
    private int MarkAvailableSpot(Vector2 pos, bool active)
    {
        if (tileCollection.ContainsKey(pos))
        {
            TileScript tmpScript = tileCollection[pos].GetComponent<TileScript>();
            if (tmpScript.tileState == TileState.Empty || !active)
            {
                tmpScript.MarkUp(active);
                return 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Called when this tab is shown; when every tab is done it blanks the text instead of showing
    /// a hint.
    /// </summary>
    public void RefreshTab(bool alTabsDone)
    {
        boardManager.skillDescription.alignment = TextAnchor.MiddleCenter;
        if (!alTabsDone)
        {
            RefreshDescription();
        }
        else
        {
            boardManager.skillDescription.text = string.Empty;
        }
    }

    /// <summary>
    /// Positions outside the board are reported as Disabled.
    /// </summary>
    private TileState GetTileState(Vector2 pos)
    {
        if (tileCollection.ContainsKey(pos))
        {
            return tileCollection[pos].GetComponent<TileScript>().tileState;
        }
        else
        {
            return TileState.Disabled;
        }
    }

    /// <summary>
    /// Updates the four orthogonal neighbours of pos. When activating, pos becomes the new ring
    /// centre. Example: a dig at corner (3,3) whose only two on-board neighbours are both taken
    /// marks 0 tiles, so the board completes.
    /// </summary>
    private void MarkAvailableSpotsAround(Vector2 pos, bool active = true)
    {
        int markedTiles = 0;
        markedTiles += MarkAvailableSpot(pos + Vector2.up, active);
        markedTiles += MarkAvailableSpot(pos + Vector2.left, active);
        markedTiles += MarkAvailableSpot(pos + Vector2.right, active);
        markedTiles += MarkAvailableSpot(pos + Vector2.down, active);

        if (active)
        {
            _deMarkPosition = pos;
        }

        if (active && markedTiles == 0)
        {
            CompleteBoard();
        }
    }

    /// <summary>
    /// The flag is set first so UpdateTab stops handling input. The ring cleared here was just
    /// drawn by the caller when completion comes from MarkAvailableSpotsAround; since that clearing
    /// call passes false, it cannot complete the board a second time.
    /// </summary>
    private void CompleteBoard()
    {
        _tabCompleted = true;
        boardManager.stepsOnTab.gameObject.SetActive(false);
        RefreshTab(false);
        boardManager.SendEvent(RuneBoardEvents.BoardCompleted);

        MarkAvailableSpotsAround(_deMarkPosition, false);
        _currentTile.Deselect();

        var playerHasEmptyStatSkill = boardManager.boardSkills.PlayerHasEmptyStatSkill;
        foreach (KeyValuePair<Vector2, GameObject> item in tileCollection)
        {
            TileScript tmpScript = item.Value.GetComponent<TileScript>();
            // && binds tighter than ||. A tile fades when it is undug and holds a stat rune, or
            // when it is a dug empty tile and the player lacks the empty-stat skill.
            if (tmpScript.tileState == TileState.Empty && tmpScript.currentBlock.type != BlockType.Empty ||
                (tmpScript.tileState == TileState.Taken && tmpScript.currentBlock.type == BlockType.Empty && !playerHasEmptyStatSkill))
            {
                tmpScript.FadeOut();
            }
        }

        // Reports the achievement only when every dig landed on an empty rune.
        if (neededEmptyForAchievements <= 0)
        {
            GameProfileManager.Instance.globalProfile.achievementStats.UpdateStats(new DFVAchievements.AchievementStatsChangedArgs(DFVAchievements.AchievementReportType.SpendAllMovesOnEmptyRunes, 1, 0));
        }
    }

    public bool IsCompleted()
    {
        return _tabCompleted;
    }

    /// <summary>
    /// Returns the new cursor position for a one-step move. Before the first dig the step is taken
    /// from the current selection; afterwards it is taken from the last dug tile and must land on
    /// an undug tile. Example: after digging (1,0), pressing right twice still gives (2,0).
    /// Off-board or blocked targets leave the selection unchanged.
    /// </summary>
    private Vector2 TestTileCollection(Vector2 direction)
    {
        if (_isFirstDig)
        {
            if (tileCollection.ContainsKey(currentSelect + direction))
            {
                DeselectTile(currentSelect);
                return currentSelect + direction;
            }
            else
            {
                return currentSelect;
            }
        }
        else
        {
            if (tileCollection.ContainsKey(_startingPossition + direction) &&
                tileCollection[_startingPossition + direction].GetComponent<TileScript>().tileState != TileState.Taken)
            {
                // The old cursor is cleared only when the target differs, so re-selecting the same
                // tile keeps its mark.
                if (_startingPossition + direction != currentSelect)
                {
                    DeselectTile(currentSelect);
                }
                return _startingPossition + direction;
            }
            else
            {
                return currentSelect;
            }
        }
    }

    /// <summary>
    /// Positions not on the board are ignored.
    /// </summary>
    private void DeselectTile(Vector2 pos)
    {
        if (tileCollection.ContainsKey(pos))
        {
            tileCollection[pos].GetComponent<TileScript>().Deselect();
        }
    }
}
