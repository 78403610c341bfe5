using UnityEngine;

/// <summary>
/// The glory bar's slider: a value between a minimum and a maximum.
/// </summary>
public class DualSlider : MonoBehaviour
{
    public float minValue;
    public float maxValue = 1;
    public float value;
}
