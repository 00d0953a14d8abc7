/*
 * On Awake, replaces the serialized list with every UIDoubleText under this object, unless
 * getListUseScript is cleared.
 */
using UnityEngine;

public class UIDoubleTextList : MonoBehaviour {
	public UIDoubleText[] list;
	public bool getListUseScript = true;

	private void Awake() {
		if (getListUseScript) {
			list = GetComponentsInChildren<UIDoubleText>();
		}
	}
}
