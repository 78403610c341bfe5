/*
 * Keeps the TextMesh on this object showing LocalizationDictionary's string for _key. Init caches
 * the TextMesh and registers once, Start and every Key set fetch the text, and OnDestroy
 * unregisters if the dictionary still exists.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class RuntimeLocalizeFieldTextMesh : MonoBehaviour, IHaveTranslation
{
	[SerializeField]
	string _key;
	TextMesh _field;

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
			_field = GetComponent<TextMesh>();
			LocalizationDictionary.I.Register(this);
		}
	}

	void Start()
	{
		UpdateLocalization();
	}

	public void UpdateLocalization()
	{
		// Unity's == reports a destroyed component as null.
		if (this == null)
		{
			return;
		}
		if (gameObject == null)
		{
			return;
		}
		Init();
		if (_key == string.Empty)
		{
			return;
		}
		string text = LocalizationDictionary.I.Get(_key);
		if (text != _field.text)
		{
			_field.text = text;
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
