/*
 * Story status asset identified by its asset name; converting it to string gives that name, or an
 * empty string for null.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "StoryStatus", menuName = "Story/StoryStatus")]
public class StoryStatus : ScriptableObject
{
    /// <summary>
    /// A fixed status name, not tied to any asset.
    /// </summary>
    public static string DemoIsOver => "DemoIsOver"; 
    public static implicit operator string(StoryStatus v)
    {
        if (v == null) return string.Empty;
        return v.name;
    }
    public override string ToString()
    {
        return name;
    }
}
