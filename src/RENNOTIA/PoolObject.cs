using UnityEngine;
namespace RENNOTIA
{
    /// <summary>
    /// PoolManager manage GameObjects with this script
    /// </summary>
    [DisallowMultipleComponent, AddComponentMenu("")]
    public class PoolObject : MonoBehaviour
    {
        /// <summary>
        /// Data only; this component has no behavior of its own.
        /// </summary>
        public string poolName;
        public bool isPooled;
    }
}
