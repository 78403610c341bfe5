/*
 * Keeps a UI Text showing the translation of its key. It registers with LocalizationDictionary.I
 * so that language changes call UpdateLocalization, and it rewrites the text on Start and whenever
 * Key is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class RuntimeLocalizeField : MonoBehaviour, IHaveTranslation
{
    [SerializeField]
    private string _key;

    private Text _field;

    public string Key
    {
        get { return _key; }
        set
        {
            _key = value;
            UpdateLocalization();
        }
    }

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        // A null field doubles as the not-yet-registered marker, so registration happens once even
        // though Init runs on every update.
        if (_field == null)
        {
            _field = GetComponent<Text>();
            LocalizationDictionary.I.Register(this);
        }
    }

    private void Start()
    {
        UpdateLocalization();
    }

    public void UpdateLocalization()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so an
        // update reaching one does nothing.
        if (this == null) return;
        if (gameObject == null) return;

        Init();

        if (_key == string.Empty) return;

        var text = LocalizationDictionary.I.Get(_key);
        if (text != _field.text)
        {
            _field.text = text;

            MonsterText mt = _field as MonsterText;

            if (mt != null) mt.ForceSetDirty();
        }
    }

    void OnDestroy()
    {
        if (LocalizationDictionary.I != null) LocalizationDictionary.I.Unregister(this);
    }
}
