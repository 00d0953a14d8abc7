/*
 * Base for full-screen popup layers. Each layer reports its GNB slot, scales itself to the screen,
 * and plays a scale animation on open and close. It notifies subscribers through one multicast
 * callback. Open and Close also update the shared UILayerController (current layer, GNB image,
 * animating flag) and the scene's popup state, and the layer's own subscription keeps
 * IsLayerAnimating true between the WillBe* events and the matching Opened or Closed events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System.Collections;

public abstract class UILayer : MonoBehaviour {

	public enum EventLayer {
		WillBeOpen, Opened, WillBeClose, Closed
	}

	public enum SceneAnimation {
		None, ScaleUp, ScaleDown, AlphaUp, AlphaDown
	}

	public delegate void EventLayerCallback(UILayer layer, EventLayer eventLayer);
	public delegate void AnimationCallback();

	protected RectTransform m_rectTransform;
	public Image m_backgroundImage;

	protected Image m_layerImage;
	protected Image[] m_layerSubImage;
	protected EventLayerCallback m_callBack;

	// ClampScreen 처리
	public Canvas m_mainCanvas;
	/// <summary>
	/// Shared by all layers and cached from the main canvas on the first Open. It stays -1 until
	/// then, and ResizeByResolution treats -1 as a factor of 1.
	/// </summary>
	private static float m_scaleFactor = -1.0f;

	protected StringBuilder m_strBuilder = new StringBuilder();
	protected Vector2 m_originLayerScale = new Vector2();
	private float m_realScale;

	//Log 관련 변수
	private float m_openedTime;

	/// <summary>
	/// Each assignment adds another handler, and there is no way to remove or read handlers here.
	/// </summary>
	public EventLayerCallback LayerCallBack {
		set {
			m_callBack += value; //Callback함수를 넣어주어야 여러곳에서 활용 가능 하기때문에 Event 형태 로 변경
		}
	}

	public float RealScale {
		get {
			return this.m_realScale;
		}
	}


	/// <summary>
	/// The returned value is used as the index into UILayerController's layer array and GNB images.
	/// </summary>
	public abstract UILayerController.GNBLayer GNBType();

	public virtual void OnLevelEnter(BlMemoryStream memoryStream) {

	}

	public virtual void OnLevelExit(BlMemoryStream memoryStream) {

	}
	
	/// <summary>
	/// Returning false makes ResizeByResolution leave the scale and RealScale untouched.
	/// </summary>
	protected virtual bool IsResizingLayer() {
		return true;
	}

	protected abstract SceneAnimation OpenAnimation();	//	레이어 열기 시 모션효과 개별지정용 가상함수.
	protected abstract SceneAnimation CloseAnimation();	//	레이어 닫기 시 모션효과 개별지정용 가상함수.

	private void Awake() {
		m_rectTransform = GetComponent<RectTransform>();
		m_layerImage = GetComponent<Image>();
		m_layerSubImage = GetComponentsInChildren<Image>();

		// The design scale must be captured before the first resize overwrites localScale, because
		// every later resize is computed from it.
		m_originLayerScale = m_rectTransform.localScale;
		// Subscribed before any other handler can be added, so the animating flag tracks every
		// event this layer raises.
		m_callBack += (LayerAnimationStateCallback);
		ResizeByResolution(Screen.width, Screen.height);
		OnAwake();
	}

	private void Start() {
		OnStart();
	}

	private void Update() {
		// Counts time since the layer was last enabled, and both enable and disable reset it to
		// zero.
		m_openedTime += Time.deltaTime;
		OnUpdate();
	}

	private void OnEnable() {
		m_openedTime = 0.0f;
		Enable();
	}

	private void OnDisable() {
		m_openedTime = 0.0f;
		Disable();
	}

	protected virtual void OnAwake() {

	}

	protected virtual void OnStart() {

	}

	protected virtual void OnUpdate() {

	}

	protected virtual void Enable() {

	}

	protected virtual void Disable() {

	}

	/// <summary>
	/// Order matters here. The scale factor is cached before resizing, the controller's current
	/// layer is set before WillBeOpen fires, and the animation then raises Opened.
	/// </summary>
	public void Open() {
		if(m_scaleFactor < 0f) {
			m_scaleFactor = m_mainCanvas.scaleFactor;
		}

		ResizeByResolution(Screen.width, Screen.height);
		BlSingleton<UILayerController>.Instance.SetCurrentlayer(GNBType());
		BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBOpenImage(GNBType());

		if (m_backgroundImage != null) {
			m_backgroundImage.gameObject.SetActive(true);
		}

		if (m_callBack != null) {
			m_callBack(this, EventLayer.WillBeOpen);
		}

		PlaySceneAnimation(OpenAnimation(), EventLayer.Opened, null);
		TZSceneHelper.Scene().PopupEnabled();
	}

	public void Close(AnimationCallback finishCallback) {
		// Passing this clears the controller's current layer only if this layer is still current,
		// so closing an old layer doesn't wipe a newer one.
		BlSingleton<UILayerController>.Instance.SetCurrentlayer(UILayerController.GNBLayer.None, this);

		if (m_backgroundImage != null) {
			m_backgroundImage.gameObject.SetActive(false);
		}

		if (m_callBack != null) {
			m_callBack(this, EventLayer.WillBeClose);
		}

		PlaySceneAnimation(CloseAnimation(), EventLayer.Closed, finishCallback);

		TZSceneHelper.Scene().PopupDisabled();
	}

	/// <summary>
	/// Unlike Close(finishCallback), this overload also restores the GNB button's normal image.
	/// </summary>
	public void Close() {
		BlSingleton<UILayerController>.Instance.GNBController.ChangeToGNBButtonImage(GNBType());
		Close(null);
	}

	public void CloseButtonClicked() {
		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1f, false, 1f);
		Close(null);
	}

	/// <summary>
	/// Only ScaleUp and ScaleDown animate. Every other value, including None and the Alpha kinds,
	/// raises callbackEvent at once, and finishCallback runs only in the animated branches.
	/// </summary>
	public void PlaySceneAnimation(SceneAnimation animationType, EventLayer callbackEvent, AnimationCallback finishCallback) {
		switch (animationType) {
		case SceneAnimation.ScaleUp:
			StartCoroutine(ScaneSizeScaleAnimation(0.3f, 1.0f, true, callbackEvent, finishCallback));
			break;
		case SceneAnimation.ScaleDown:
			StartCoroutine(ScaneSizeScaleAnimation(0.3f, 1.0f, false, callbackEvent, finishCallback));
			break;
		default:
			if (m_callBack != null) {
				m_callBack(this, callbackEvent);
			}
			break;
		}
	}

	private void LayerAnimationStateCallback(UILayer layer, EventLayer eventLayer) {
		switch(eventLayer) {
		case EventLayer.WillBeOpen:
			BlSingleton<UILayerController>.Instance.IsLayerAnimating = true;
			break;
		case EventLayer.WillBeClose:
			BlSingleton<UILayerController>.Instance.IsLayerAnimating = true;
			break;
		case EventLayer.Opened:
			BlSingleton<UILayerController>.Instance.IsLayerAnimating = false;
			break;
		case EventLayer.Closed:
			BlSingleton<UILayerController>.Instance.IsLayerAnimating = false;
			break;
		}
	}

	/// <summary>
	/// Fits the layer to screen height scaled by sizeDelta.y/960 while keeping the layer's aspect
	/// ratio. If the result is too wide, it fits to 95% of screen width instead. For example,
	/// 640×960 at scale 1 on a 1080×1920 screen gives 1920 tall and 1280 wide. That is over 1080,
	/// so the width becomes 1026 and the height 1539, giving a scale of about 1.603.
	/// </summary>
	protected void ResizeByResolution(float screenX, float screenY) {
		float scaleFactor = m_scaleFactor;
		if (!IsResizingLayer()) {
			return;
		}
		if (scaleFactor < 0f) {
			scaleFactor = 1;
		}

		float layerX = m_rectTransform.sizeDelta.x * m_originLayerScale.x * scaleFactor;
		float layerY = m_rectTransform.sizeDelta.y * m_originLayerScale.y * scaleFactor;
		Vector2 newLayerScale = new Vector2();
		screenY *= (m_rectTransform.sizeDelta.y / 960f);
		newLayerScale.y = screenY;
		newLayerScale.x = newLayerScale.y * layerX / layerY;
		if (newLayerScale.x > screenX) {
			newLayerScale.x = screenX * 0.95f;
			newLayerScale.y = newLayerScale.x * layerY / layerX;
		}
		newLayerScale.x = newLayerScale.x / layerX;
		newLayerScale.y = newLayerScale.y / layerY;

		m_rectTransform.localScale = newLayerScale;
		m_realScale = scaleFactor * m_rectTransform.localScale.x;
	}

	/// <summary>
	/// The scale follows sin(angle)·1.0641, and time advances at speed times frame time. Up runs
	/// from 0° to 110°, overshooting to about 1.064 at 90° and settling at about 1.0 because sin
	/// 110° ≈ 0.94. Down runs from 110° back to 0°, ending at scale 0. originScale is whatever
	/// scale the layer has when the coroutine starts.
	/// </summary>
	protected IEnumerator ScaneSizeScaleAnimation(float time, float speed, bool bUpScale,
		EventLayer callbackEvent, AnimationCallback finishCallback)
	{
		float startDegree = 0f;
		float endDegree = 110f;
		Vector3 originScale = m_rectTransform.localScale;
		if (!bUpScale) {
			startDegree = 110f;
			endDegree = -110f;
		}
		startDegree *= Mathf.Deg2Rad;
		endDegree *= Mathf.Deg2Rad;
		float currentTime = 0;
		while (currentTime <= time) {
			currentTime += Time.deltaTime * speed;
			float rate = currentTime / time;
			if(rate >= 1.0f) {
				break;
			}
			float sinValue = Mathf.Sin(rate * endDegree + startDegree) * 1.0641f;
			m_rectTransform.localScale = originScale * sinValue;
			yield return null;
		}
		// The final pose is set explicitly because the loop breaks before drawing rate 1.
		// Subscribers hear callbackEvent before finishCallback runs.
		m_rectTransform.localScale = originScale * Mathf.Sin(endDegree + startDegree) * 1.0641f;


		if (m_callBack != null) {
			m_callBack(this, callbackEvent);
		}
		if (finishCallback != null) {
			finishCallback();
		}
		yield return null;
	}

	protected string CurrencyToString(double currency) {
		return BlSingleton<ExpMarkDataTable>.Instance.ValueToStringWithExponent(currency);
	}
}
