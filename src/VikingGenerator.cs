/*
 * Serializable data: a slot and attachment pair with a Chance from 0 to 1, and H, S and B ranges
 * per PlayerColorType.
 */
using System;
using UnityEngine;

[Serializable]
public class OptionalAttachment
{
    public string SlotName;
    public string AttachmentName;
    [Range(0f, 1f)] public float Chance;
}

[Serializable]
public class VikingColorHSV
{
    public PlayerColorType type;
    public Range H;
    public Range S;
    public Range B;
}
