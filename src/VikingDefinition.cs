/*
 * Describes one viking kind as an editor-created asset: name, type, sex, art, walk animation,
 * prefab, leveling data and localization keys. The fields are set in the inspector and read
 * through read-only properties. Clan assets use Type and Sex to filter and pick entries, and
 * Prefab to spawn them.
 */
using UnityEngine;
using UnityEngine.UI;
using ClansTools;

[CreateAssetMenu(fileName = "NewVikingDefinition", menuName = "Viking Definitions/Viking Definition Data")]
public class VikingDefinition : ScriptableObject
{
    [SerializeField]
    private string _name;

    [SerializeField]
    private Sprite _icon;

    [SerializeField]
    private VikingTypes _type;

    [SerializeField]
    private VikingSex _sex;

    [SerializeField]
    private string _walkAnim;

    [SerializeField]
    private GameObject _prefab;

    /// <summary>
    /// Holds a localization key, not display text; TranslatedName resolves it.
    /// </summary>
    [SerializeField]
    private string _translatedName;

    [SerializeField]
    private string _skinName;

    [SerializeField]
    private LevelingData _levelingData;

    [SerializeField]
    private string _descriptionKey;

    [SerializeField]
    private Sprite _avatar;

    /// <summary>
    /// A null or empty skin name falls back to Name, so assets without a separate skin still give a
    /// usable value.
    /// </summary>
    public string SkinName
    {
        get
        {
            if (string.IsNullOrEmpty(_skinName))
            {
                return Name;
            }
            else
            {
                return _skinName;
            }
        }
    }

    public string Name
    {
        get
        {
            return _name;
        }
    }

    public Sprite Icon
    {
        get
        {
            return _icon;
        }
    }

    public VikingTypes Type
    {
        get
        {
            return _type;
        }
    }

    public VikingSex Sex
    {
        get
        {
            return _sex;
        }
    }

    public string WalkingAnim
    {
        get
        {
            return _walkAnim;
        }
    }

    public LevelingData LevelingData
    {
        get
        {
            return _levelingData;
        }
    }

    public GameObject Prefab
    {
        get
        {
            return _prefab;
        }
    }

    /// <summary>
    /// Looked up on every read, so the result follows the current localization dictionary.
    /// </summary>
    public string TranslatedName
    {
        get
        {
            return LocalizationDictionary.I.Get(_translatedName);
        }
    }

    /// <summary>
    /// Resolved through the localization dictionary from _descriptionKey on each access.
    /// </summary>
    public string Description
    {
        get
        {
            return LocalizationDictionary.I.Get(_descriptionKey);
        }
    }

    public Sprite Avatar
    {
        get
        {
            return _avatar;
        }
    }
}
