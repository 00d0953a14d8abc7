// Stand-in for the Unity engine (UnityEngine): asset classes, render/lightmap settings, enums and attributes.
// Assets are blank placeholders that keep what is set; nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The bounds are always centred on the origin, so a sprite whose pivot is not its centre still
    /// gets centred bounds, unlike Unity, which places the bounds by the sprite's pivot. With the
    /// default 100 by 100 rect at 100 pixels per unit, the size is 1 by 1 unit.
    /// </summary>
    public class Sprite : Object
    {
        public Rect rect { get; set; } = new Rect(0f, 0f, 100f, 100f);
        public float pixelsPerUnit { get; set; } = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0f));
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        int depth;
        public RenderTexture() { }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        /// <summary>
        /// Each call makes a new texture and ReleaseTemporary does nothing, unlike Unity, which
        /// keeps released temporary textures in a pool and hands them out again for matching sizes.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0) => new RenderTexture(width, height, depthBuffer);
        public static void ReleaseTemporary(RenderTexture temp) { }
        public void DiscardContents() { }
    }

    public class Font : Object { }

    public class Shader : Object
    {
        static readonly HashSet<string> globalKeywords = new HashSet<string>();
        /// <summary>
        /// Settable here and true unless a test sets it, unlike Unity, where it is read-only and
        /// tells whether the shader runs on the current hardware.
        /// </summary>
        public bool isSupported { get; set; } = true;
        public static void EnableKeyword(string keyword) { lock (globalKeywords) globalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { lock (globalKeywords) globalKeywords.Remove(keyword); }
    }

    public class Material : Object
    {
        readonly Shader shader;
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            if (source == null) return;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
            vectors = new Dictionary<string, Vector4>(source.vectors);
            keywords = new HashSet<string>(source.keywords);
        }

        public void SetColor(string name, Color value) => colors[name] = value;
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public void SetVector(string name, Vector4 value) => vectors[name] = value;
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
        public bool preloadAudioData { get; set; } = true;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
    }

    public class Motion : Object { }
    public class AnimationClip : Motion { }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        readonly string content;
        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { content = text ?? string.Empty; data = Encoding.UTF8.GetBytes(content); }
        public TextAsset(byte[] bytes)
        {
            data = bytes ?? new byte[0];
            string s = Encoding.UTF8.GetString(data);
            content = s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }
        public string text => content;
        public byte[] bytes => (byte[])data.Clone();
        public override string ToString() => content;
    }

    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        bool unloaded;
        public AssetBundle() { }
        public AssetBundle(IDictionary<string, Object> contents)
        {
            if (contents != null) foreach (var kv in contents) assets[kv.Key] = kv.Value;
        }

        public Object LoadAsset(string name)
        {
            if (unloaded || name == null) return null;
            if (assets.TryGetValue(name, out var found)) return found;
            foreach (var kv in assets)
                if (string.Equals(Path.GetFileNameWithoutExtension(kv.Key), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase))
                    return kv.Value;
            return null;
        }

        /// <summary>
        /// The request is done at once with the asset already loaded, unlike Unity, where isDone
        /// stays false until the load finishes on a later frame.
        /// </summary>
        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest(LoadAsset(name));
        public void Unload(bool unloadAllLoadedObjects) { unloaded = true; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public AssetBundleRequest() { isDone = true; }
        public AssetBundleRequest(Object asset) { this.asset = asset; isDone = true; }
        public Object asset { get; }
    }

    public class LightmapData
    {
        public Texture2D lightmapColor { get; set; }
        public Texture2D lightmapDir { get; set; }
    }

    public enum LightmapsMode { NonDirectional = 0, CombinedDirectional = 1 }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
        public static LightmapsMode lightmapsMode { get; set; }
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
        public static float ambientIntensity { get; set; } = 1f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawIcon(Vector3 center, string name) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public static class GL
    {
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public static class GUI
    {
        /// <summary>
        /// Always returns false, so code that waits for a click never runs, unlike Unity, which
        /// returns true on the frame the button is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) => false;
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureFormat { RGBA32 = 4 }

    [Flags]
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public enum PrimitiveType { Quad = 5 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1 }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum KeyCode { None = 0, Escape = 27, P = 112 }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenuAttribute : Attribute
    {
        public AddComponentMenuAttribute(string menuName, int order = 0) { componentMenu = menuName; componentOrder = order; }
        public string componentMenu { get; }
        public int componentOrder { get; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisallowMultipleComponentAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditModeAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspectorAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponentAttribute : Attribute
    {
        public Type m_Type0;
        public RequireComponentAttribute(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1 }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
