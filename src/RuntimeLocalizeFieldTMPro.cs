/*
 * Works like the Text localizer, but for a TextMeshProUGUI. It registers with
 * LocalizationDictionary.I in Init, refreshes on Start, on Key assignment and on each language
 * change, and unregisters when destroyed.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(TextMeshProUGUI))]
public class RuntimeLocalizeFieldTMPro : MonoBehaviour, IHaveTranslation
{
    [SerializeField]
    private string _key;

    private TextMeshProUGUI _field;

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
        if (_field == null)
        {
            _field = GetComponent<TextMeshProUGUI>();
            LocalizationDictionary.I.Register(this);
        }
    }

    private void Start()
    {
        UpdateLocalization();
    }

    public void UpdateLocalization()
    {
        if (this == null) return;
        if (gameObject == null) return;

        Init();

        // Only an exactly empty key is skipped; a null key reaches Get, which returns an empty
        // string.
        if (_key == string.Empty) return;

        var text = LocalizationDictionary.I.Get(_key);
        // The text is written only when it changes, so the component is left untouched when the
        // translation is the same.
        if (text != _field.text)
        {
            _field.text = text;
        }
    }

    void OnDestroy()
    {
        if (LocalizationDictionary.I != null) LocalizationDictionary.I.Unregister(this);
    }
}
