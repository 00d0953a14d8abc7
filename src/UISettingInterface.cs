/*
 * Base for settings sub-panels, holding a click-gating flag and empty level enter and exit hooks.
 */
using UnityEngine;

public class UISettingInterface : MonoBehaviour
{
    [HideInInspector]
    public bool buttonInteractable = true;
    
    public virtual void OnLevelEnter(BlMemoryStream memoryStream)
    {

    }

    public virtual void OnLevelExit(BlMemoryStream memoryStream)
    {
        
    }
}
