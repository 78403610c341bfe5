/*
 * Drives one rune-board tile: its block, whether it has been dug, and the renderers for the player
 * cursor and the availability highlight. Init places the undug rune icon. Dig swaps in the dug
 * version and marks the tile taken. FadeOut later dims the icon after a random delay.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UpgradeRunes;

/// <summary>
/// Class to manage tile on runes board like: Set tile, set description, change colors.
/// </summary>
public class TileScript : MonoBehaviour
{
    /// <summary>
    /// Must be assigned before Init, which reads its type.
    /// </summary>
    public Block currentBlock;
    public TileState tileState = TileState.Empty;

    public SpriteRenderer selectColorRenderer;
    public SpriteRenderer playerCursor;
    public Sprite squareTexture;

    public Color32 selectedTileColor = new Color32(82, 65, 206, 109);
    public Color32 availableTileColor = new Color32(255, 255, 0, 120);

    /// <summary>
    /// Filled by the board handler with the block types of the orthogonally adjacent tiles.
    /// </summary>
    public List<BlockType> neighbours = new List<BlockType>();

    /// <summary>
    /// Stays null for an empty block until it is dug.
    /// </summary>
    private GameObject _runeIcon = null;

    [Header("Fading")]
    public float timeOutMin;
    public float timeOutMax;
    public float speedMin;
    public float speedMax;

    void Start()
    {
    }

    public void Init()
    {
        // Empty blocks get no icon before they are dug.
        if (currentBlock.type != BlockType.Empty)
        {
            _runeIcon = Instantiate(ItemsTypeResources.Instance.GetImageForRuneType(currentBlock.type, false));
            _runeIcon.transform.SetParent(transform);
            _runeIcon.transform.localPosition = Vector3.zero;
            _runeIcon.transform.localScale = Vector3.one;
        }

        tileState = TileState.Empty;
    }

    public void Dig(Color playerColor, bool emptyAsGlory = false)
    {
        Destroy(_runeIcon);

        // With emptyAsGlory an empty tile shows the glory image. Otherwise the dug image for the
        // block type is used, including for empty blocks.
        if (emptyAsGlory && currentBlock.type == BlockType.Empty)
        {
            _runeIcon = Instantiate(ItemsTypeResources.Instance.ImageForGloryEmptySpace);
        }
        else
        {
            _runeIcon = Instantiate(ItemsTypeResources.Instance.GetImageForRuneType(currentBlock.type, true));
        }

        _runeIcon.transform.SetParent(transform);
        _runeIcon.transform.localPosition = Vector3.zero;
        _runeIcon.transform.localScale = Vector3.one;

        // Only stat runes spawn the lightning effect.
        if (currentBlock.type != BlockType.Empty)
        {
            GameObject rayT = Instantiate(ItemsTypeResources.Instance.lightning);
            rayT.transform.SetParent(transform, false);
            rayT.transform.localPosition = Vector3.zero;
        }

        // The particle in the dug empty icon plays only when the empty tile is not shown as glory.
        if (!emptyAsGlory && currentBlock.type == BlockType.Empty)
        {
            _runeIcon.GetComponentInChildren<ParticleSystem>().Play();
        }

        tileState = TileState.Taken;
    }

    public void MarkCursor()
    {
        playerCursor.color = selectedTileColor;
    }

    public void MarkUp(bool active)
    {
        if (active)
        {
            selectColorRenderer.color = availableTileColor;
        }
        else
        {
            // A fully transparent colour hides the highlight.
            selectColorRenderer.color = new Color32(0, 0, 0, 0);
        }
    }

    public void Deselect()
    {
        playerCursor.color = new Color32(0, 0, 0, 0);
    }

    public void FadeOut()
    {
        // Delay and speed are drawn from their ranges so tiles do not fade in unison.
        float tmpTime = Random.Range(timeOutMin, timeOutMax);
        float tmpSpeed = Random.Range(speedMin, speedMax);
        StartCoroutine(FadeOut(tmpTime, tmpSpeed));
    }

    /// <summary>
    /// Needs _runeIcon to hold a SpriteRenderer. Alpha drops by fadingSpeed per second after the
    /// delay, e.g. speed 2 takes about half a second from full opacity.
    /// </summary>
    private IEnumerator FadeOut(float time, float fadingSpeed)
    {
        var iconImage = _runeIcon.GetComponent<SpriteRenderer>();
        yield return new WaitForSeconds(time);
        while (iconImage.color.a > 0)
        {
            iconImage.color -= new Color(0, 0, 0, 1) * Time.deltaTime * fadingSpeed;
            yield return null;
        }
    }

    /// <summary>
    /// Returns "+strength " plus the localized stat name, e.g. "+10 " and the attack name; empty
    /// blocks return an empty string.
    /// </summary>
    public string GetDescription()
    {
        string desc = string.Empty;

        if (currentBlock.type == BlockType.Empty)
        {
            return string.Empty;
        }

        desc += "+" + currentBlock.strength + " ";

        if (currentBlock.type == BlockType.Attack)
            desc += LocalizationDictionary.I.Get("menu.upgrade_screen.help.stats.attack");
        if (currentBlock.type == BlockType.Defence)
            desc += LocalizationDictionary.I.Get("menu.upgrade_screen.help.stats.defence");
        if (currentBlock.type == BlockType.Health)
            desc += LocalizationDictionary.I.Get("menu.upgrade_screen.help.stats.health");
        if (currentBlock.type == BlockType.Spirit)
            desc += LocalizationDictionary.I.Get("menu.upgrade_screen.help.stats.spirit");

        return desc;
    }

    void Update()
    {
    }
}
