/*
 * Singleton that stores the global shader quality level in PlayerPrefs and exposes it as one of
 * three global shader keywords. Awake runs when the Instance getter adds the component, so the
 * first access loads the saved level, or 0 (HIGH) when none is stored.
 */
using UnityEngine;

namespace RENNOTIA
{
    /// <summary>
    /// Manage  global Quality
    /// </summary>
    public class QualityManager : MonoBehaviour
    {
        public enum ShaderQuality
        {
            HIGH, MEDIUM, LOW
        }

        private static QualityManager mInstance;
        private ShaderQuality _shaderQuality;

        public static QualityManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    GameObject instance = new GameObject("QualityManager");
                    DontDestroyOnLoad(instance);
                    mInstance = instance.AddComponent<QualityManager>();
                }
                return mInstance;
            }
        }

        private void Awake()
        {
            shaderQuality = (ShaderQuality)PlayerPrefs.GetInt("QualityManager.ShaderQuality", 0);
        }

        public ShaderQuality shaderQuality
        {
            get { return _shaderQuality; }
            set
            {
                _shaderQuality = value;
                PlayerPrefs.SetInt("QualityManager.ShaderQuality", (int)value);
                PlayerPrefs.Save();
                // For a valid value exactly one of the three keywords ends up enabled and the
                // other two are disabled, so shaders see a single level. A stored int outside 0 to
                // 2 leaves all three disabled.
                if (value == ShaderQuality.HIGH)
                    Shader.EnableKeyword("_Q_HIGH");
                else
                    Shader.DisableKeyword("_Q_HIGH");

                if (value == ShaderQuality.MEDIUM)
                    Shader.EnableKeyword("_Q_MID");
                else
                    Shader.DisableKeyword("_Q_MID");

                if (value == ShaderQuality.LOW)
                    Shader.EnableKeyword("_Q_LOW");
                else
                    Shader.DisableKeyword("_Q_LOW");
            }
        }

    }
}
