// Stand-in for the Unity engine (UnityEngine): built-in components (Animator, AudioSource, ParticleSystem, Camera,
// Canvas, renderers, colliders, Rigidbody2D), ScriptableObject/StateMachineBehaviour and RectTransformUtility.
// They keep what is set and answer what is asked; nothing is drawn, played or simulated.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        readonly float m_length, m_normalizedTime;
        internal AnimatorStateInfo(float length, float normalizedTime) { m_length = length; m_normalizedTime = normalizedTime; }
        public float length { get { return m_length; } }
        public float normalizedTime { get { return m_normalizedTime; } }
    }

    // Clip lengths are not known, so every state lasts one second; its normalized time runs with game time
    // multiplied by speed from the moment it was played (from creation for the default state).
    public class Animator : Behaviour
    {
        const float StateLength = 1f;
        [NonSerialized] Dictionary<string, bool> m_bools;
        string m_state;
        float m_startTime = Time.time, m_startNormalized, m_speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController;

        public float speed
        {
            get { return m_speed; }
            set { m_startNormalized = NormalizedTime(); m_startTime = Time.time; m_speed = value; }
        }

        float NormalizedTime() { return m_startNormalized + (Time.time - m_startTime) * m_speed / StateLength; }

        // Without a normalized time the state starts from 0 unless it is already the current one, which goes on.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (stateName == m_state) return;
                normalizedTime = 0f;
            }
            m_state = stateName;
            m_startNormalized = normalizedTime;
            m_startTime = Time.time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(StateLength, NormalizedTime()); }

        public void SetBool(string name, bool value) { (m_bools ?? (m_bools = new Dictionary<string, bool>()))[name] = value; }

        public void StopPlayback() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f, pitch = 1f;
        bool m_playing, m_paused;
        float m_time, m_clock;

        public bool isPlaying { get { Advance(); return m_playing; } }
        public float time { get { Advance(); return m_time; } set { Advance(); m_time = value; } }

        public void Play() { Advance(); m_playing = true; m_paused = false; }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
        public void Pause() { if (isPlaying) { m_playing = false; m_paused = true; } }
        public void UnPause() { if (m_paused) Play(); }
        public void Stop() { m_playing = false; m_paused = false; m_time = 0f; }

        // The playback position moves with real time; a clip that does not loop stops when its length has
        // played (a blank clip, of no length, the frame after it started).
        void Advance()
        {
            float now = Time.realtimeSinceStartup;
            if (m_playing && now > m_clock)
            {
                float length = clip == null ? 0f : clip.length;
                m_time += now - m_clock;
                if (loop) m_time = length > 0f ? m_time % length : 0f;
                else if (m_time >= length) { m_playing = false; m_time = 0f; }
            }
            m_clock = now;
        }
    }

    public class ParticleSystem : Component
    {
        public struct EmissionModule
        {
            readonly ParticleSystem m_system;
            internal EmissionModule(ParticleSystem system) { m_system = system; }
            public bool enabled { get { return m_system.m_emissionEnabled; } set { m_system.m_emissionEnabled = value; } }
        }

        internal bool m_emissionEnabled = true;
        bool m_playing;
        public float time;
        public float startSpeed = 5f;

        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get { return m_playing; } }

        // As in Unity, these act on the child particle systems too unless withChildren is false.
        public void Play(bool withChildren = true) { ForEach(withChildren, p => p.m_playing = true); }
        public void Stop(bool withChildren = true) { ForEach(withChildren, p => p.m_playing = false); }
        public void Pause(bool withChildren = true) { ForEach(withChildren, p => p.m_playing = false); }
        public void Clear(bool withChildren = true) { }

        void ForEach(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren) { action(this); return; }
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) action(p);
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        public RenderTexture targetTexture;
        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        // An orthographic camera looking down z, as Unity's default 2D camera: the screen holds
        // 2 * orthographicSize world units from bottom to top, centred on the camera's position.
        public float orthographicSize = 5f;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float pixelsPerUnit = pixelHeight / (2f * orthographicSize);
            return new Vector3((position.x - c.x) * pixelsPerUnit + pixelWidth * 0.5f,
                               (position.y - c.y) * pixelsPerUnit + pixelHeight * 0.5f, position.z - c.z);
        }
        public void Render() { }
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public float scaleFactor = 1f;
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int lightmapIndex = -1;
        public Vector4 lightmapScaleOffset = new Vector4(1f, 1f, 0f, 0f);
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public bool receiveShadows = true, useLightProbes = true;
        public ShadowCastingMode shadowCastingMode;
        Material m_material;

        public Material material
        {
            get { return m_material ?? (m_material = new Material((Shader)null)); }
            set { m_material = value; }
        }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        // The sprite's bounds scaled by the object's scale and placed at its position.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds b = sprite.bounds;
                Vector3 s = transform.lossyScale, c = b.center, size = b.size;
                return new Bounds(transform.position + new Vector3(c.x * s.x, c.y * s.y, c.z * s.z),
                    new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        Vector3[] m_positions = new Vector3[0];
        Color m_startColor = Color.white, m_endColor = Color.white;

        public void SetVertexCount(int count) { Array.Resize(ref m_positions, Math.Max(0, count)); }
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_positions.Length) m_positions[index] = position; }
        public void SetColors(Color start, Color end) { m_startColor = start; m_endColor = end; }
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }

    public class Collider : Component
    {
    }

    public class MeshCollider : Collider
    {
    }

    public class Collider2D : Behaviour
    {
    }

    public class CircleCollider2D : Collider2D
    {
        public Vector2 offset;
        public float radius = 0.5f;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
    }

    public static class RectTransformUtility
    {
        // World units are screen pixels (overlay canvas; a camera maps them one to one too).
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        // The screen point relative to the rect's position in the rect's own scale (rotation is ignored).
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 scale = rect.lossyScale;
            if (scale.x == 0f || scale.y == 0f) return false;
            Vector2 d = screenPoint - (Vector2)rect.position;
            localPoint = new Vector2(d.x / scale.x, d.y / scale.y);
            return true;
        }
    }
}
