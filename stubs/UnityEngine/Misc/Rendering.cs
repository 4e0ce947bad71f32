// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Nothing is drawn: renderers, materials, textures and meshes only keep their state.
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            // Unlike Unity, which gives null for a shader name it cannot find, this stub makes and
            // caches a Shader for any name, so every lookup succeeds and repeated names return the
            // same instance.
            if (!found.TryGetValue(name, out var s)) found[name] = s = new Shader { name = name };
            return s;
        }
        /// <summary>
        /// Unity takes a shader's queue from its Queue tag; this stub guesses it from the name,
        /// giving 3000 when it contains "Transparent" in any case and 2000 otherwise.
        /// </summary>
        internal int Queue => name.IndexOf("Transparent", StringComparison.OrdinalIgnoreCase) >= 0 ? 3000 : 2000;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
        int m_queue = -1;

        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            shader = source.shader; color = source.color; mainTexture = source.mainTexture; m_queue = source.m_queue; name = source.name;
            foreach (var kv in source.offsets) offsets[kv.Key] = kv.Value;
            foreach (var kv in source.scales) scales[kv.Key] = kv.Value;
        }

        public int renderQueue
        {
            get => m_queue >= 0 ? m_queue : shader != null ? shader.Queue : 2000;
            set => m_queue = value;
        }
        public void SetTextureOffset(string name, Vector2 value) => offsets[name] = value;
        public void SetTextureScale(string name, Vector2 value) => scales[name] = value;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height; format = textureFormat;
        }
        /// <summary>
        /// Unity uploads pixel changes to the GPU here; in this stub it does nothing.
        /// </summary>
        public void Apply() { }
    }

    public class Sprite : Object { }

    public class Font : Object
    {
        // No glyph data: the device font draws the Basic Multilingual Plane, not surrogate pairs (emoji).
        public bool HasCharacter(char c) { return !char.IsSurrogate(c); }
    }

    public class Renderer : Component
    {
        Material[] m_materials = new Material[0];
        bool m_instanced;

        public bool enabled = true;

        public Material sharedMaterial
        {
            get => m_materials.Length > 0 ? m_materials[0] : null;
            set { sharedMaterials = new[] { value }; }
        }
        public Material[] sharedMaterials
        {
            get => (Material[])m_materials.Clone();
            set { m_materials = value != null ? (Material[])value.Clone() : new Material[0]; m_instanced = false; }
        }
        // As Unity: the first access makes this renderer's own copies of its shared materials.
        public Material[] materials
        {
            get
            {
                if (!m_instanced)
                {
                    for (int i = 0; i < m_materials.Length; i++) if (m_materials[i] != null) m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)" };
                    m_instanced = true;
                }
                return (Material[])m_materials.Clone();
            }
            set { sharedMaterials = value; m_instanced = true; }
        }
        public Material material
        {
            get { var a = materials; return a.Length > 0 ? a[0] : null; }
            set { materials = new[] { value }; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];

        public void CombineMeshes(CombineInstance[] combine)
        {
            var v = new List<Vector3>();
            foreach (var ci in combine)
                if (ci.mesh != null) foreach (var p in ci.mesh.vertices) v.Add(ci.transform.MultiplyPoint3x4(p));
            vertices = v.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Unity's mesh getter makes this filter its own copy of a shared mesh; in this stub it
        /// returns and sets the same object as sharedMesh.
        /// </summary>
        public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
    }

    // A state holder: plays on creation; a non-looping system stops by itself after its duration.
    public class ParticleSystem : Component
    {
        bool m_playing = true, m_paused;
        float m_elapsed, m_since = Time.time;

        public bool loop = true;
        public float duration = 5f;

        float Elapsed => m_elapsed + (m_playing && !m_paused ? Time.time - m_since : 0f);
        public bool isPlaying => m_playing && !m_paused && (loop || Elapsed < duration);
        public bool isPaused => m_paused;

        ParticleSystem[] Tree(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play(bool withChildren = true)
        {
            foreach (var p in Tree(withChildren))
            {
                if (p.m_paused) { p.m_paused = false; p.m_since = Time.time; continue; }
                if (!p.isPlaying) { p.m_elapsed = 0f; p.m_since = Time.time; }
                p.m_playing = true;
            }
        }
        public void Stop(bool withChildren = true)
        {
            foreach (var p in Tree(withChildren)) { p.m_playing = false; p.m_paused = false; p.m_elapsed = 0f; }
        }
        public void Pause(bool withChildren = true)
        {
            foreach (var p in Tree(withChildren)) if (p.m_playing && !p.m_paused) { p.m_elapsed = p.Elapsed; p.m_paused = true; }
        }
        /// <summary>
        /// Unity removes all live particles here; this stub's Clear changes nothing.
        /// </summary>
        public void Clear(bool withChildren = true) { }
    }
}
