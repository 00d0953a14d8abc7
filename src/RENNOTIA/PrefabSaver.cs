using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
using RENNOTIA.Lightmap;
#endif

namespace RENNOTIA
{
	[DisallowMultipleComponent]
	[AddComponentMenu("RENNOTIA/Prefab Saver")]
	public class PrefabSaver : MonoBehaviour
	{
        public string prefabPath = null;

        public bool editorOnly;
		public bool autoLoad;

        void Start()
        {
			if (Application.isPlaying)
				Destroy(this);
        }
    }
}
