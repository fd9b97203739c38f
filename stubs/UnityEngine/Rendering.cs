// Stand-in for the Unity engine: materials, shaders, textures, renderers, cameras, lights and render settings (nothing is drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ScriptableObject : Object { }

    public class Shader : Object
    {
        private static readonly string[] known =
        {
            "Standard", "Standard (Specular setup)", "Legacy Shaders/Diffuse", "Mobile/Diffuse",
            "Hidden/Post FX/Uber Shader", "Hidden/Post FX/Bloom",
        };
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        private Shader() { }

        // One shared Shader per built-in name; null for a name the stand-in does not know.
        public static Shader Find(string name)
        {
            Shader s;
            if (Array.IndexOf(known, name) < 0)
            {
                return null;
            }
            if (!shaders.TryGetValue(name, out s) || s == null)
            {
                shaders[name] = s = new Shader { name = name };
            }
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id))
            {
                id = ids.Count + 1;
                ids[name] = id;
            }
            return id;
        }
    }

    public class Material : Object
    {
        private Dictionary<int, Color> colors = new Dictionary<int, Color>();
        private Dictionary<int, float> floats = new Dictionary<int, float>();
        private Dictionary<int, Texture> textures = new Dictionary<int, Texture>();
        private HashSet<string> keywords = new HashSet<string>();
        internal Renderer owner; // the renderer whose own copy this is (Renderer.material)

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            colors = new Dictionary<int, Color>(source.colors);
            floats = new Dictionary<int, float>(source.floats);
            textures = new Dictionary<int, Texture>(source.textures);
            keywords = new HashSet<string>(source.keywords);
        }

        public Shader shader { get; set; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public void SetColor(string name, Color value) { colors[Shader.PropertyToID(name)] = value; }
        public Color GetColor(string name) { Color c; colors.TryGetValue(Shader.PropertyToID(name), out c); return c; }
        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { float f; floats.TryGetValue(nameID, out f); return f; }
        public void SetTexture(string name, Texture value) { textures[Shader.PropertyToID(name)] = value; }
        public Texture GetTexture(string name) { Texture t; textures.TryGetValue(Shader.PropertyToID(name), out t); return t; }
        public void EnableKeyword(string keyword) { keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return keywords.Contains(keyword); }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture { }
    public class Cubemap : Texture { }
    public class RenderTexture : Texture { }
    public class Sprite : Object { }
    public class RuntimeAnimatorController : Object { }

    public class Renderer : Component
    {
        // Replaced, never changed in place, so a copied reference to the array stays harmless.
        private Material[] mats = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return mats.Length > 0 ? mats[0] : null; }
            set
            {
                Material[] m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1];
                m[0] = value;
                mats = m;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])mats.Clone(); }
            set { mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // This renderer's own copy of its first material, made on first use and kept.
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m != null && m.owner != this)
                {
                    m = new Material(m);
                    m.name += " (Instance)";
                    m.owner = this;
                    sharedMaterial = m;
                }
                return m;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        internal Shader replacementShader;
        internal string replacementTag;

        public int cullingMask { get; set; } = -1;
        public float farClipPlane { get; set; } = 1000f;
        public float fieldOfView { get; set; } = 60f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Draws nothing; the camera's scripts still get OnPreRender and OnPostRender.
        public void Render()
        {
            // Only these two messages reach the camera's scripts here, while Unity's render also
            // sends others, such as OnPreCull before and OnRenderImage after.
            gameObject.SendMessage("OnPreRender");
            gameObject.SendMessage("OnPostRender");
        }

        /// <summary>
        /// Nothing is written to the cubemap and the answer is always true, while Unity draws the
        /// six faces and returns false when the render fails.
        /// </summary>
        public bool RenderToCubemap(Cubemap cubemap) { Render(); return true; }

        public void SetReplacementShader(Shader shader, string replacementTag)
        {
            replacementShader = shader;
            this.replacementTag = replacementTag;
        }
    }

    public enum LightShadows { None, Hard, Soft }

    public class Light : Behaviour { public LightShadows shadows { get; set; } }

    public class Projector : Behaviour
    {
        public float farClipPlane { get; set; } = 100f;
        public float fieldOfView { get; set; } = 60f;
    }

    public sealed class RenderSettings : Object
    {
        private RenderSettings() { }

        // ambientLight is another name for ambientSkyColor, as in Unity.
        public static Color ambientSkyColor { get; set; }
        public static Color ambientLight { get { return ambientSkyColor; } set { ambientSkyColor = value; } }
        public static bool fog { get; set; }
        public static Color fogColor { get; set; }
        public static float fogEndDistance { get; set; }
        public static float reflectionIntensity { get; set; }

        static RenderSettings() { Reset(); }

        internal static void Reset()
        {
            ambientSkyColor = new Color(0.212f, 0.227f, 0.259f, 1f);
            fog = false;
            fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
            fogEndDistance = 300f;
            reflectionIntensity = 1f;
        }
    }

    public sealed class QualitySettings : Object
    {
        private const int Levels = 7; // the game's list: SettingMenuButtons picks 0, 3 and 6
        private static int level = Levels - 1;

        private QualitySettings() { }

        public static int antiAliasing { get; set; }

        internal static void Reset() { level = Levels - 1; antiAliasing = 0; }
        // An index past the list picks the nearest level.
        public static void SetQualityLevel(int index) { level = Math.Clamp(index, 0, Levels - 1); }
        public static int GetQualityLevel() { return level; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying becomes true and stays true, since there is no clip to finish. Unity returns
        /// false and plays nothing when the component has no default clip.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
    }
}
