/*
 * On Awake, replaces the serialized list with every UIImageText under this object, unless
 * getListUseScript is cleared.
 */
using UnityEngine;

public class UIImageTextList : MonoBehaviour {
	public UIImageText[] list;
	public bool getListUseScript = true;

	private void Awake() {
		if (getListUseScript) {
			list = GetComponentsInChildren<UIImageText>();
		}
	}
}
