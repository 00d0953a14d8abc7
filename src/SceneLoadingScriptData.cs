/*
 * An Inspector-editable starting wave index for a scene object, zero by default.
 */
using UnityEngine;

public class SceneLoadingScriptData : MonoBehaviour
{
    public int beginWaveIndex = 0;
}
