/*
 * Empty MonoBehaviour that adds no behavior beyond being attachable to a GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlCanvasTextManager : MonoBehaviour {
}
