/*
 * At start, assigns the chosen ramp texture to a camera colour-correction ramp effect and enables
 * it.
 */
using UnityEngine;

public class SetCameraColorCorrection : MonoBehaviour {
    public UnityStandardAssets.ImageEffects.ColorCorrectionRamp colorCorrectionRamp;
    public Texture textureRamp;
	// Use this for initialization
	void Start () 
    {

        colorCorrectionRamp.textureRamp = textureRamp;
        colorCorrectionRamp.enabled = true;
	}
}
