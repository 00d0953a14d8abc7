/*
 * Stores a renderer's lightmap index and scale-offset in serialized fields and writes them back to
 * the renderer later, so a per-object lightmap assignment can be saved and restored. ApplySettings
 * can remove the component once the values are in place.
 */
using UnityEngine;

namespace RENNOTIA.Lightmap
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Renderer)), DisallowMultipleComponent, AddComponentMenu("")]
    public class MeshLightmapSetting : MonoBehaviour
    {
        public int lightmapIndex;
        public Vector4 lightmapScaleOffset;

        public void SaveSettings()
        {
            var renderer = GetComponent<Renderer>();
            lightmapIndex = renderer.lightmapIndex;
            lightmapScaleOffset = renderer.lightmapScaleOffset;
        }

        public void ApplySettings(bool destroySelf = false)
        {
            var renderer = GetComponent<Renderer>();
            renderer.lightmapIndex = lightmapIndex;
            renderer.lightmapScaleOffset = lightmapScaleOffset;
            if (destroySelf)
            {
                Destroy(this);
            }
        }

        public void ResetSettings()
        {
            var renderer = GetComponent<Renderer>();
            // Index -1 leaves the renderer without a lightmap, and (1,1,0,0) means unit scale with
            // no offset.
            renderer.lightmapIndex = -1;
            renderer.lightmapScaleOffset = new Vector4(1, 1, 0, 0);
        }
    }
}
