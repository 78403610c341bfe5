/*
 * Shapes an input through scale, offset, power and additive terms, returning 0 below a threshold
 * and otherwise a value clamped to 0..1.
 */
using UnityEngine;

[System.Serializable]
public class CurveValue
{
    [Tooltip("(S * heat + A)^B + C, clamped to 0-1")]
    public float S = 1;
    [Tooltip("(S * heat + A)^B + C, clamped to 0-1")]
    public float A = 0;
    [Tooltip("(S * heat + A)^B + C, clamped to 0-1")]
    public float B = 2;
    [Tooltip("(S * heat + A)^B + C, clamped to 0-1")]
    public float C = 0;
    [Tooltip("(S * heat + A)^B + C, clamped to 0-1")]
    public float Threshold = 0.3f;

    public float GetValue(float x)
    {
        x = S * x + A;
        // The threshold applies after S and A, so with the defaults x = 0.5 gives 0.25 while x =
        // 0.2 falls under 0.3 and gives 0.
        if (x < Threshold)
        {
            x = 0;
        }
        else
        {
            x = Mathf.Clamp01(Mathf.Pow(x, B) + C);
        }

        return x;
    }
}
