/*
 * Hides a target GameObject on Awake. If no target is assigned, the target is this component's own
 * object.
 */
using UnityEngine;

public class UIDevelopmentObject : MonoBehaviour {
	public GameObject gameObjectOfComponent;

	private void Awake() {
		if(gameObjectOfComponent == null) {
			gameObjectOfComponent = gameObject;
		}
		gameObjectOfComponent.SetActive(false);
	}
}
