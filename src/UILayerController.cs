/*
 * Singleton registry of the GNB popup layers. It tracks which layer is current, how many popups
 * are open, and whether a layer animation is running. OpenLayer toggles a layer and closes the
 * others, and layers call back through SetCurrentlayer as they open and close.
 */
using UnityEngine;

public class UILayerController : BlSingleton<UILayerController> {

	/// <summary>
	/// Members up to ItemShopData must match the order of the layer array. None is treated
	/// specially by GetLayer and SetCurrentlayer.
	/// </summary>
	public enum GNBLayer {
		Heroes, Laboratory, MineFactory, Implant, ItemShop, Trophy, Setting, ItemShopData, None
	}

	private UILayer[]		m_layers;
	private GameObject		m_background;

	/// <summary>
	/// -1 means no layer is current, and IsLayerOpened checks this value.
	/// </summary>
	private int				m_layerIndex = -1;
	private UILayer			m_currentLayer = null;

	private int				m_popupCount = 0;
	private bool			m_bLayerAnimating = false;

	private GMBController	m_gnbController;

	public GameObject		loadingLayer;

	public UILayer[] LayerArray {
		set {
			m_layers = value;
		}
		get {
			return m_layers;
		}
	}

	public GameObject Background {
		set {
			m_background = value;
		}
		get {
			return m_background;
		}
	}

	public UILayer CurrentLayer {
		get {
			return m_currentLayer;
		}
	}

	public int LayerIndex {
		get {
			return m_layerIndex;
		}
	}

	public int PopupCount {
		// Negative values are clamped to 0, so extra decrements cannot underflow the count.
		set {
			m_popupCount = value;
			if(m_popupCount < 0) {
				m_popupCount = 0;
			}
		}
		get {
			return m_popupCount;
		}
	}

	public bool IsLayerOpened {
		get {
			bool _bOpened = false;
			if((m_layerIndex >= 0) || (m_popupCount > 0)) {
				_bOpened = true;
			}
			return _bOpened;
		}
	}

	public bool IsLayerAnimating {
		set {
			m_bLayerAnimating = value;
		}
		get {
			return m_bLayerAnimating;
		}
	}

	public GMBController GNBController {
		set {
			m_gnbController = value;
		}
		get {
			return m_gnbController;
		}
	}

	public bool isShowLoading {
		get {
			if (loadingLayer != null) {
				return loadingLayer.activeSelf;
			}
			return false;
		}
	}

	public void ShowLoadingLayer() {
		if (loadingLayer != null) {
			loadingLayer.SetActive(true);
		}
	}

	public void HideLoadingLayer() {
		if (loadingLayer != null) {
			loadingLayer.SetActive(false);
		}
	}

	public void EmptyFunction() {

	}

	/// <summary>
	/// Any level load resets the popup count to zero.
	/// </summary>
	private void OnLevelWasLoaded(int level) {
		m_popupCount = 0;
	}

	//	로딩 후 Layer Controller에게 Layer들 우선 Off시키도록 하여 초기화.
	public void Initialize() {

		// Requires Background and LayerArray to be set first. m_layerIndex was just set to -1, so
		// the background is always hidden here.
		m_layerIndex = -1;
		m_currentLayer = null;
		if (m_layerIndex < 0) {
			m_background.SetActive(false);
		}

		for (int index = 0; index < m_layers.Length; ++index) {
			m_layers[index].gameObject.SetActive(false);
		}
	}

	public bool OpenLayer(GNBLayer layer) {
		bool isOpenLayer = true;
		int state = (int)layer;

		// Toggles the layer. If the target is hidden, every other active layer is asked to close,
		// and the target is activated before Open so its coroutine can start. This returns true.
		// If the target is already active, it is closed and false is returned.
		if (m_layers[state].gameObject.activeSelf == false) {
			for (int i = 0; i < m_layers.Length; ++i) {
				if (i != state) {
					if (m_layers[i].gameObject.activeSelf == true) {
						m_layers[i].Close();
					}
				}
			}
			m_layers[state].gameObject.SetActive(true);
			m_layers[state].Open();
			isOpenLayer = true;
		}
		else {
			m_layers[state].Close();
			isOpenLayer = false;
		}
		return isOpenLayer;
	}

	//	어느 레이어가 열려있는지 표시하기 위한 변수. GNB에서 강조용으로 사용한다.
	public void SetCurrentlayer(GNBLayer layer, UILayer uiLayer = null) {
		// A None request that names a layer only clears the state if that layer is still current.
		// For example, if A closes after B has opened, B stays current.
		if (layer == GNBLayer.None) {
			if (uiLayer != null && m_currentLayer != uiLayer) {
				return;
			}
			m_layerIndex = -1;
			m_currentLayer = null;
			return;
		}
		m_layerIndex = (int)layer;
		m_currentLayer = m_layers[m_layerIndex];
	}

	//	레이어를 가져온다.
	public UILayer GetLayer(GNBLayer layer) {
		// None is not in the array, so it returns null instead of indexing.
		if (layer == GNBLayer.None) {
			return null;
		}
		return m_layers[(int)layer];
	}
}
