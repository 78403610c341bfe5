/*
 * Inspector property attribute carrying a startsWith string, empty by default.
 */
using UnityEngine;

public class StoryStatusTagAttribute : PropertyAttribute
{
    public string startsWith = string.Empty;
}
