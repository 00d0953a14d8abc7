/*
 * Shows a "Take SnapShot" button in a 100x100 area at the screen's top-left, toggled with the P
 * key; pressing it calls TakeHeapSnapshot, which only logs a warning. Start destroys the
 * component, so it removes itself when it starts.
 */
using UnityEngine;
using System.Runtime.CompilerServices;

namespace RENNOTIA
{
    public class HeapShot : MonoBehaviour
    {
        private static Rect rect = new Rect(0, 0, 100, 100);
        private bool visiable = false;
        [MethodImpl(MethodImplOptions.InternalCall)]
        private static extern void RequestHeapSnapshot();

        public static void TakeHeapSnapshot()
        {
            Debug.LogWarning("[HeapShot] only supported in windows only");
        }

        void Start()
        {
            Destroy(this);
        }

        void Update()
        {
            if(Input.GetKeyDown(KeyCode.P))
            {
                visiable = !visiable;
            }
        }

        void OnGUI()
        {
            if(!visiable)
                return;

            if(GUI.Button(rect,"Take SnapShot"))
            {
                TakeHeapSnapshot();
            }
        }
    }
}
