/*
 * Camera image effect that loads the "Fxaa3" shader from Resources and builds a material from it
 * in Awake. In OnRenderImage it passes reciprocal screen sizes to the material and blits the
 * camera image through it.
 */
using UnityEngine;

namespace RENNOTIA
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Camera))]
    [AddComponentMenu("RENNOTIA/FXAA3")]
    public class FXAA3 : MonoBehaviour
    {
        Material material;

        void Awake()
        {
            Shader shader = Resources.Load<Shader>("Fxaa3");
            // Hidden/FXAA3
            if(shader == null) 
            {
                Debug.LogError("[FXAA3] Hidden/FXAA3 not found");
                // Without the shader there is nothing to build a material from, so the component
                // removes itself.
                Destroy(this);
                return;
            }

            if(!shader.isSupported)
            {
                Debug.LogError("[FXAA3] not supporter");
                Destroy(this);
            }

            material = new Material(shader);
        }

        void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            // 设置了着色器的参数
            float x = 1.0f / Screen.width;
            // One pixel as a fraction of the screen. At 1920x1080, x = 1/1920 and _rcpFrameOpt
            // gets (2/1920, 2/1080, 0.5/1920, 0.5/1080).
            float y = 1.0f / Screen.height;

            material.SetVector("_rcpFrame", new Vector4(x, y, 0, 0));
            material.SetVector("_rcpFrameOpt", new Vector4(x * 2, y * 2, x * 0.5f, y * 0.5f));

            // 将相机输出的图像进行渲染
            if(source.filterMode != FilterMode.Bilinear) {
                source.filterMode = FilterMode.Bilinear;
            }

            Graphics.Blit(source, destination, material);
        }
    }
}
