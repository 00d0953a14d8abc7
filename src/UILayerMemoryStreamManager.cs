/*
 * Forwards level enter and exit to whichever layer is current, if any. Every call passes the same
 * stream so a layer can carry data across a level change.
 */
using UnityEngine;

public class UILayerMemoryStreamManager : BlSingleton<UILayerMemoryStreamManager> {

	/// <summary>
	/// Created once with the manager and reused for every level transition.
	/// </summary>
	BlMemoryStream m_memoryStream = new BlMemoryStream();

	public void OnLevelEnter() {
		UILayer _currentLayer = BlSingleton<UILayerController>.Instance.CurrentLayer;
		if (_currentLayer == null) {
			return;
		}
		_currentLayer.OnLevelEnter(m_memoryStream);
	}

	public void OnLevelExit() {
		UILayer _currentLayer = BlSingleton<UILayerController>.Instance.CurrentLayer;
		if (_currentLayer == null) {
			return;
		}
		_currentLayer.OnLevelExit(m_memoryStream);
	}
}
