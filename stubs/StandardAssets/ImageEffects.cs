// Stand-in for Unity's Standard Assets image effects: camera effect components that keep their settings.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionRamp : MonoBehaviour
    {
        public Texture textureRamp;
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public enum AberrationMode
        {
            Simple,
            Advanced
        }

        public AberrationMode mode;
        public float intensity;
        public float blur;
        public float chromaticAberration;
    }

    public class Bloom : MonoBehaviour
    {
        public float bloomIntensity;
    }
}
