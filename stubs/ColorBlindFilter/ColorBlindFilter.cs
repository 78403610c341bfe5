// Stand-in for the colour-blind camera filter: a component that keeps its mode; no image is filtered.
using UnityEngine;

public enum ColorBlindMode
{
    Normal,
    Protanopia,
    Protanomaly,
    Deuteranopia,
    Deuteranomaly,
    Tritanopia,
    Tritanomaly,
    Achromatopsia,
    Achromatomaly
}

public class ColorBlindFilter : MonoBehaviour
{
    public ColorBlindMode mode;
    public bool showDifference;
}
