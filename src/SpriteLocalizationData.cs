/*
 * ScriptableObject asset of key/sprite pairs. Load copies them into a new dictionary on every
 * call, and Dictionary.Add throws on a repeated or null key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpriteLocalizationEntry
{
	public string Key;

	public Sprite Sprite;
}
[CreateAssetMenu(fileName = "NewSpriteLocalization")]
public class SpriteLocalizationData : ScriptableObject
{
	public List<SpriteLocalizationEntry> Entries;

	public Dictionary<string, Sprite> Load()
	{
		var result = new Dictionary<string, Sprite>();
		foreach (var entry in Entries)
		{
			result.Add(entry.Key, entry.Sprite);
		}
		return result;
	}
}
