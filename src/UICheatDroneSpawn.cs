/*
 * Holds a button label and the click handler for a drone-spawn cheat.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICheatDroneSpawn : MonoBehaviour
{
    public Text buttonText;

    public void OnDroneSpawn()
    {
    }
}
