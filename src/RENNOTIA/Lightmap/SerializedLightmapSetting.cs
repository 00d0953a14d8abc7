/*
 * Rebuilds the scene's lightmap array, lightmap mode and ambient light from serialized values when
 * the component wakes. Because Awake passes Application.isPlaying, the component stays on the
 * object in edit mode but destroys itself after applying in play mode.
 */
using UnityEngine;

namespace RENNOTIA.Lightmap
{
    [ExecuteInEditMode]
    [DisallowMultipleComponent, AddComponentMenu("")]
    public class SerializedLightmapSetting : MonoBehaviour
    {
        public Texture2D[] lightmapFar;
        public Texture2D[] lightmapNear;

        public LightmapsMode mode;
        public Color ambientLight;
        public float ambientIntensity;

        public void ApplySettings(bool destroySelf = false)
        {
            LightmapSettings.lightmapsMode = mode;

            int farLen = lightmapFar == null ? 0 : lightmapFar.Length;
            int nearLen = lightmapNear == null ? 0 : lightmapNear.Length;
            // The array takes the length of the longer list. For example, 3 far and 1 near
            // textures give 3 entries, and entries 1 and 2 get only a color map. With both lists
            // empty or null, lightmaps is set to null.
            int len = farLen < nearLen ? nearLen : farLen;

            LightmapData[] lightmaps = null;
            if (len > 0)
            {
                lightmaps = new LightmapData[len];
                for (var i = 0; i < len; ++i)
                {
                    lightmaps[i] = new LightmapData();
                    if (i < farLen)
                        lightmaps[i].lightmapColor = lightmapFar[i];
                    if (i < nearLen)
                        lightmaps[i].lightmapDir = lightmapNear[i];
                }
            }
            LightmapSettings.lightmaps = lightmaps;

            RenderSettings.ambientLight = ambientLight;
            RenderSettings.ambientIntensity = ambientIntensity;
            if (destroySelf)
            {
                Destroy(this);
            }
        }

        public void Awake()
        {
            ApplySettings(Application.isPlaying);
        }
    }
}
