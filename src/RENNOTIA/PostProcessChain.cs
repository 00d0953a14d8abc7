/*
 * Camera image effect that draws each frame through one shader material, with optional bloom and
 * tone mapping. Awake loads the shader from Resources and creates the material. Each OnRenderImage
 * builds a small bloom texture when bloom is on, sets the shader keywords to match both flags, and
 * makes one final blit to the destination.
 */
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// The chain include fast bloom and Filmic tone mapping
    /// </summary>
    [RequireComponent(typeof(Camera)), DisallowMultipleComponent, AddComponentMenu("RENNOTIA/Post Process Chain")]
    public class PostProcessChain : MonoBehaviour
    {
        /// <summary>
        /// Created once in Awake and kept across frames, so each frame has to enable or disable
        /// both keywords explicitly.
        /// </summary>
        Material material;

        public bool fastBloom;
        [Range(0.0f, 10.0f)]
        public float bloomThreshold = 0.95f;
        [Range(0.01f, 10.0f)]
        public float bloomIntensity1 = 1.0f;
        [Range(0.01f, 10.0f)]
        public float bloomIntensity2 = 2.0f;
        [Range(0.25f, 5.5f)]
        public float bloomBlurSize = 1.0f;

        public bool toneMapping;
        public Color toneMappingTint = Color.white;
        [Range(0.01f, 2f)]
        public float toneMappingExposure = 1.0f;

        private void Awake()
        {
            var shader = Resources.Load<Shader>("PostProcessChain");
            if (shader == null)
            {
                Debug.LogError("[PostProcessChain] Hidden/PostProcessChain not found");
                Destroy(this);
                return;
            }
            if (!shader.isSupported)
            {
                Debug.LogError("[PostProcessChain] not supporter");
                Destroy(this);
            }
            material = new Material(shader);
        }

        void OnRenderImage(RenderTexture src, RenderTexture dest)
        {
            // With both effects off, the frame is copied unchanged and a warning is logged on
            // every frame.
            if (!fastBloom && !toneMapping)
            {
                Debug.LogWarning("[PostProcessChain] no PP needed in fact");
                Graphics.Blit(src, dest);
                return;
            }
            RenderTexture bloomBuffer = null;
            if (fastBloom)
            {
                //calculate some texture sizes
                int w = src.width;
                int h = src.height;
                /*
                blur quality:
                1. thresholding, 4x down
                2. blur, 2x down
                */
                var bloomParam = new Vector4(bloomBlurSize, bloomThreshold, bloomIntensity1, bloomIntensity2);
                // Packed with x as blur size, y as threshold, and z and w as the two intensities.
                material.SetVector("_bloomParameter", bloomParam);

                //#1
                w /= 4;
                h /= 4;
                // Pass 1 thresholds at a quarter of the source size, then pass 2 blurs at an
                // eighth; a 1920x1080 source gives 480x270 and then 240x135.
                RenderTexture pass1 = RenderTexture.GetTemporary(w, h, 0);
                pass1.DiscardContents();
                Graphics.Blit(src, pass1, material, 1);//w/4,h/4
                //#2
                w /= 2;
                h /= 2;
                bloomBuffer = RenderTexture.GetTemporary(w, h, 0);
                bloomBuffer.DiscardContents();
                Graphics.Blit(pass1, bloomBuffer, material, 2);//w/8,h/8
                //release the blur helper texture
                RenderTexture.ReleaseTemporary(pass1);

                // The bloom buffer must stay alive until the final blit, which samples it as
                // _BloomTex; only the threshold texture is released earlier.
                material.SetTexture("_BloomTex", bloomBuffer);
                material.EnableKeyword("_BLOOM");
            }
            else
            {
                material.DisableKeyword("_BLOOM");
            }

            if (toneMapping)
            {
                // Tint goes in xyz and exposure in w.
                material.SetVector("_ExposureParam", new Vector4(toneMappingTint.r, toneMappingTint.g, toneMappingTint.b, toneMappingExposure));
                material.EnableKeyword("_TONEMAPPING");
            }
            else
            {
                material.DisableKeyword("_TONEMAPPING");
            }

            Graphics.Blit(src, dest, material, 0);

            // Released only after pass 0 has read it; it stays null when bloom is off.
            if (bloomBuffer != null)
            {
                RenderTexture.ReleaseTemporary(bloomBuffer);
                bloomBuffer = null;
            }
        }
    }
}
