// Stand-in for Unity's render pipeline settings (UnityEngine.Rendering and the Universal Render Pipeline's
// UnityEngine.Rendering.Universal): the project's pipeline asset is a UniversalRenderPipelineAsset that
// keeps the render scale and anti-aliasing the options set on it. Nothing is rendered.
namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType
    {
        Direct3D11 = 2, Null = 4, OpenGLES2 = 8, OpenGLES3 = 11, Metal = 16, OpenGLCore = 17, Direct3D12 = 18, Vulkan = 21
    }

    public abstract class RenderPipelineAsset : ScriptableObject { }

    public static class GraphicsSettings
    {
        static RenderPipelineAsset predefinito;

        static GraphicsSettings() { Motore.RegistraAzzeramento(() => predefinito = null); }

        /// <summary>The project's pipeline asset: a Universal one unless the host sets another (or null).</summary>
        public static RenderPipelineAsset defaultRenderPipeline
        {
            get { return predefinito ??= ScriptableObject.CreateInstance<Universal.UniversalRenderPipelineAsset>(); }
            set { predefinito = value; }
        }

        public static RenderPipelineAsset currentRenderPipeline { get { return defaultRenderPipeline; } }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public enum MsaaQuality { Disabled = 1, _2x = 2, _4x = 4, _8x = 8 }

    public class UniversalRenderPipelineAsset : RenderPipelineAsset
    {
        [SerializeField] float m_RenderScale = 1f;
        [SerializeField] int m_MSAA = 1;

        /// <summary>The scale of the rendered image against the screen, kept between 0.1 and 2 as Unity does.</summary>
        public float renderScale { get { return m_RenderScale; } set { m_RenderScale = Mathf.Clamp(value, 0.1f, 2f); } }

        /// <summary>Samples per pixel: 1, 2, 4 or 8 (another number goes to the nearest power of two below it).</summary>
        public int msaaSampleCount
        {
            get { return m_MSAA; }
            set { m_MSAA = value >= 8 ? 8 : value >= 4 ? 4 : value >= 2 ? 2 : 1; }
        }

        public MsaaQuality msaaQuality { get { return (MsaaQuality)m_MSAA; } set { msaaSampleCount = (int)value; } }
    }
}
