/*
 * Holds inspector references to UI layers, buttons, and background and loading objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class GMBScript : MonoBehaviour
{
	/* Member variable */
	public UILayer[] layerObjectArray;
	public RectTransform[] buttonObjectArray;
	public GameObject layerBackground;
	public GameObject layerLoading;
}
