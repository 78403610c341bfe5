/*
 * Plain serializable snapshot of one map point: positions, state flags, level id, background id
 * and the world positions of its four neighbours.
 */
using System;
using UnityEngine;

[Serializable]
public class MapPointSerialized
{
    public Vector2 encounterPosition;
    public Vector2 pointPosition;
    public string roguliteLevelId;

    public bool visited;
    public bool isSpecial;
    public bool unlocked;
    public bool autoUnlockable;
    public bool fogRemoved;
    public bool markedAvailable;
    public int backgroundId = -1;

    /// <summary>
    /// Absent neighbours keep Vector2.one, since MapPoint.Serialize writes only the neighbours that
    /// exist.
    /// </summary>
    public Vector2 up = Vector2.one;
    public Vector2 down = Vector2.one;
    public Vector2 left = Vector2.one;
    public Vector2 right = Vector2.one;
}
