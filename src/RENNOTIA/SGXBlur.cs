/*
 * Renders a set of cameras into a reduced-size texture, blurs it with a ping-pong loop and shows
 * the result on this object's RawImage. CaptureScreen creates a new RenderTexture on each call and
 * assigns it to the image. DestroyTexture destroys whatever texture the image holds, and
 * SetRenderTexture assigns one from outside.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENNOTIA
{
    /// <summary>
    /// Blurrs 3D scene and renders it to 2D canvas
    /// </summary>
    [RequireComponent(typeof(RawImage)), DisallowMultipleComponent, AddComponentMenu("RENNOTIA/SGXBlur")]
    public class SGXBlur : MonoBehaviour
    {

        public Shader blurShader;
        private Material blurMaterial;
        private const float widthMod = 0.5f;
        private RawImage _rawImage;
        private RawImage rawImage
        {
            get
            {
                if (_rawImage == null)
                {
                    _rawImage = GetComponent<RawImage>();
                }
                return _rawImage;
            }
        }

        public Color blurTintColor = new Color(1f, 1f, 1f, 0.1f);
        [Range(0.25f, 5.5f)]
        public float blurSize = 1f;
        [Range(1f, 4f)]
        public int blurIterations = 1;
        [Range(2f, 4f)]
        public int divider = 2;

        /// <summary>
        /// Returns null and leaves the image unchanged when no camera is given. The first camera's
        /// pixel size sets the output size; for example, 1280x720 with divider 2 gives 640x360.
        /// </summary>
        public RenderTexture CaptureScreen(Camera[] cameras = null)
        {
            if (cameras == null || cameras.Length == 0)
            {
                return null;
            }
            int w = cameras[0].pixelWidth;
            int h = cameras[0].pixelHeight;
            int width = w / divider;
            int height = h / divider;
            // Built once, loading the SGXBlur shader from Resources when none is assigned.
            if (blurMaterial == null)
            {
                if (blurShader == null)
                {
                    blurShader = Resources.Load<Shader>("SGXBlur");
                }
                blurMaterial = new Material(blurShader);
                blurMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            blurMaterial.SetVector("_MainTex_TexelSize", new Vector4(1.0f / w, 1.0f / w, 0, 0));
            blurMaterial.SetFloat("_blurParameter", blurSize * widthMod);
            blurMaterial.SetColor("_Color", blurTintColor);
            RenderTexture rtHelper = RenderTexture.GetTemporary(width, height);
            rtHelper.DiscardContents();
            // Not a temporary texture, because it outlives this call as the image's texture and is
            // freed through DestroyTexture. Clearing it first gives the cameras a black
            // background.
            RenderTexture rt = new RenderTexture(width, height, 16);
            rt.DiscardContents();
            RenderTexture.active = rt;
            GL.Clear(true, true, Color.black);

            //for every camera set their target to rt and render
            for (var i = 0; i < cameras.Length; ++i)
            {
                // Cameras render in array order into the same texture, so later cameras draw over
                // earlier ones; each camera's own target is restored afterwards.
                var tmp = cameras[i].targetTexture;
                cameras[i].targetTexture = rt;
                cameras[i].Render();
                cameras[i].targetTexture = tmp;
            }
            for (int i = 0; i < blurIterations; i++)
            {
                // Each iteration blurs rt into the helper with pass 0 and back into rt with pass
                // 1, or with pass 2 on the last iteration. The parameter grows by 0.5 per
                // iteration, so blurSize 1 with two iterations uses 0.5 and then 1.0.
                blurMaterial.SetFloat("_blurParameter", blurSize * widthMod + i * 0.5f);
                rtHelper.DiscardContents();
                Graphics.Blit(rt, rtHelper, blurMaterial, 0);
                rt.DiscardContents();
                Graphics.Blit(rtHelper, rt, blurMaterial, i + 1 == blurIterations ? 2 : 1);
            }
            RenderTexture.ReleaseTemporary(rtHelper);
            rawImage.texture = rt;
            RenderTexture.active = null;
            return rt;
        }

        public void SetRenderTexture(RenderTexture rt)
        {
            rawImage.texture = rt;
        }

        public void DestroyTexture()
        {
            var tex = rawImage.texture;
            if (tex != null)
            {
                Destroy(tex);
            }
            rawImage.texture = null;
        }
    }
}
