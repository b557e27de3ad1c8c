// Stand-in for the Unity engine's rendering (UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer,
// SpriteRenderer, TrailRenderer, Sprite, Material, Shader, Texture, Light, ParticleSystem): plain
// state, nothing is drawn. A TrailRenderer set to autodestruct destroys its object once its trail
// time has passed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object { }
    public class Texture : Object { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> textureScales = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }

        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { textureOffsets[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { textureScales[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material materialValue;

        /// <summary>The renderer's own material; one is made the first time it is asked for.</summary>
        public Material material
        {
            get { if (materialValue == null) materialValue = new Material(null); return materialValue; }
            set { materialValue = value; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>Seconds a trail point lasts.</summary>
        public float time = 5f;
        public bool autodestruct;
        float idle;

        // The trail empties time seconds after autodestruct is set; then the object goes.
        protected internal override void EngineUpdate()
        {
            if (!enabled || !autodestruct) return;
            idle += Time.deltaTime;
            if (idle >= time) Destroy(gameObject);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
        public float shadowStrength = 1f;
    }

    public class ParticleSystem : Component
    {
        bool emissionEnabled = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        /// <summary>A view of the system's emission: setting enabled sets it on the system.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled
            {
                get { return system.emissionEnabled; }
                set { system.emissionEnabled = value; }
            }
        }
    }
}
