/*
 * At start, copies the inspector's vignette, corner blur, aberration mode and chromatic aberration
 * values onto a referenced camera effect.
 */
using UnityEngine;

public class SetCameraVignetteAberration : MonoBehaviour
{
    public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration aberration;

    /// <summary>
    /// The 0–1 limits apply only to inspector sliders; Start copies the values unchanged.
    /// </summary>
    [Range(0f, 1f)]
    public float Vignetting;
    [Range(0f, 1f)]
    public float BlurredCorners;
    public UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration.AberrationMode Abberation;
    public float ChromaticAberration = 0.2f;


    // Use this for initialization
    void Start()
    {
        aberration.intensity = Vignetting;
        aberration.blur = BlurredCorners;
        aberration.mode = Abberation;
        aberration.chromaticAberration = ChromaticAberration;
    }
}
