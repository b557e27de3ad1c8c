// Stand-in for Unity's post-processing stack v1 (UnityEngine.PostProcessing: PostProcessingBehaviour,
// PostProcessingProfile and the eight models PostProcessTransition reads and writes): plain values,
// nothing is rendered. Each model's settings is a struct holding the fields the game names, so an
// Instantiate of a profile shares no settings with its source.
using System;

namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Holds a profile and nothing else; the real behaviour applies the profile's effects to the
    /// camera image, while here nothing is drawn.
    /// </summary>
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    public class PostProcessingProfile : ScriptableObject
    {
        /// <summary>
        /// The real models also carry an enabled switch and expose settings as a property, which
        /// these do not have.
        /// </summary>
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public MotionBlurModel motionBlur = new MotionBlurModel();
        public EyeAdaptationModel eyeAdaptation = new EyeAdaptationModel();
        public BloomModel bloom = new BloomModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
        public GrainModel grain = new GrainModel();
        public VignetteModel vignette = new VignetteModel();
    }

    [Serializable]
    public class AmbientOcclusionModel
    {
        [Serializable] public struct Settings { public float intensity; public float radius; }
        public Settings settings;
    }

    [Serializable]
    public class MotionBlurModel
    {
        [Serializable] public struct Settings { public float shutterAngle; public float frameBlending; }
        public Settings settings;
    }

    [Serializable]
    public class EyeAdaptationModel
    {
        [Serializable] public struct Settings { public float minLuminance; public float maxLuminance; public float keyValue; }
        public Settings settings;
    }

    [Serializable]
    public class BloomModel
    {
        [Serializable] public struct BloomSettings { public float intensity; public float threshold; public float softKnee; public float radius; }
        [Serializable] public struct Settings { public BloomSettings bloom; }
        public Settings settings;
    }

    [Serializable]
    public class ColorGradingModel
    {
        [Serializable]
        public struct BasicSettings
        {
            public float postExposure;
            public float temperature;
            public float tint;
            public float hueShift;
            public float saturation;
            public float contrast;
        }
        [Serializable] public struct ChannelMixerSettings { public Vector3 red; public Vector3 green; public Vector3 blue; }
        [Serializable] public struct LinearWheelsSettings { public Color lift; public Color gamma; public Color gain; }
        [Serializable] public struct LogWheelsSettings { public Color slope; public Color power; public Color offset; }
        [Serializable] public struct ColorWheelsSettings { public LogWheelsSettings log; public LinearWheelsSettings linear; }
        [Serializable]
        public struct Settings
        {
            public BasicSettings basic;
            public ChannelMixerSettings channelMixer;
            public ColorWheelsSettings colorWheels;
        }
        public Settings settings;
    }

    [Serializable]
    public class ChromaticAberrationModel
    {
        [Serializable] public struct Settings { public float intensity; }
        public Settings settings;
    }

    [Serializable]
    public class GrainModel
    {
        [Serializable] public struct Settings { public float intensity; }
        public Settings settings;
    }

    [Serializable]
    public class VignetteModel
    {
        [Serializable] public struct Settings { public Color color; public float intensity; public float smoothness; public float roundness; }
        public Settings settings;
    }
}
