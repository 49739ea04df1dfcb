// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects); not the real library.
// Camera effect components that hold their settings and the enabled flag; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour
    {
    }

    public class BlurOptimized : PostEffectsBase
    {
        public int downsample;
        public float blurSize;
        public int blurIterations;
    }

    public class BloomOptimized : PostEffectsBase
    {
        public float threshold;
        public float intensity;
        public float blurSize;
    }

    public class ColorCorrectionCurves : PostEffectsBase
    {
        // Full colour until a script fades it.
        public float saturation = 1f;
    }

    public class Fisheye : PostEffectsBase
    {
    }

    public class Grayscale : PostEffectsBase
    {
    }

    public class ScreenOverlay : PostEffectsBase
    {
    }
}
