/*
 * Keeps the SpriteRenderer on this object showing LocalizationDictionary's sprite for _key. It
 * registers once in Init, refreshes in Start and on every Key set, and unregisters on destroy.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class RuntimeLocalizeImage : MonoBehaviour, IHaveTranslation
{
	[SerializeField]
	string _key;
	SpriteRenderer _field;

	public string Key
	{
		get
		{
			return _key;
		}
		set
		{
			_key = value;
			UpdateLocalization();
		}
	}

	void Awake()
	{
		Init();
	}

	void Init()
	{
		if (_field == null)
		{
			_field = GetComponent<SpriteRenderer>();
			LocalizationDictionary.I.Register(this);
		}
	}

	void Start()
	{
		UpdateLocalization();
	}

	public void UpdateLocalization()
	{
		if (this == null)
		{
			return;
		}
		if (gameObject == null)
		{
			return;
		}
		// Init repeats here since Key may be set before Awake runs, for example on an inactive
		// object.
		Init();
		if (_key == string.Empty)
		{
			return;
		}
		Sprite newSprite = LocalizationDictionary.I.GetSprite(_key);
		if (newSprite != _field.sprite)
		{
			_field.sprite = newSprite;
		}
	}

	void OnDestroy()
	{
		if (LocalizationDictionary.I != null)
		{
			LocalizationDictionary.I.Unregister(this);
		}
	}
}
