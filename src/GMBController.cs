/*
 * Runs the navigation bar: Awake gathers the child buttons, lock messages and the extra and shop
 * pop-out menus, hands GMBScript's layer objects to the UILayerController singleton, sets the lock
 * images, and one frame later scales the bar to the screen. Most click handlers pass the same
 * gates (tutorial step allows it, GuideBattle tutorial complete, m_bButtonInteraction set),
 * collapse the extra and shop menus, then ask UILayerController to open a layer. Update sends
 * Escape to those same handlers and, about once a second, refreshes notification tags borrowed
 * from UINotificationManager and kept in the m_gnb*Noti fields until returned.
 */
using System;
using System.Collections;
using UnityEngine;

public class GMBController : MonoBehaviour
{
	/// <summary>
	/// Values index m_GNBButton and are passed to the tutorial check, so children found by
	/// GetComponentsInChildren must come in this order.
	/// </summary>
	public enum GNBButtonOrder
	{
		Heroes,
		Laboratory,
		MineFactory,
		Implant,
		ItemShop,
		Extra,
		Setting,
		Trophy,
		LeaderBoard,
		Social,
		ItemShopData,
		Max
	}

	private Canvas m_mainCanvas;
	private RectTransform m_rectTransform;

	/// <summary>
	/// Supplies the layer objects handed to UILayerController and the button RectTransforms that
	/// notification tags attach to.
	/// </summary>
	private GMBScript m_GNBScript;

	private float m_totalButtonLength;

	/// <summary>
	/// Image index 0 is the normal look, 1 marks an open layer or menu, and 2 is what CheckUIUnlock
	/// sets while Implant, Laboratory or MineFactory is locked.
	/// </summary>
	private UIImageList[] m_GNBButton;

	/// <summary>
	/// Indexed 0 Laboratory, 1 MineFactory, 2 Implant by the click handlers, so child order sets
	/// which message shows.
	/// </summary>
	private GNBRequireMessage[] m_GNBMessage;
	private GNBExtraIcon m_extraIcon;
	private GNBShopIcon m_shopIcon;

	private float m_resizedHeight;

	private bool m_bButtonInteraction = true;

	/// <summary>
	/// Each tag is null until shown; SetNotiTagImageDisable returns it to the manager and nulls the
	/// field again.
	/// </summary>
	private UINotificationTag m_gnbHeroNoti;
	private UINotificationTag m_gnbLabNoti;
	private UINotificationTag m_gnbMineNoti;
	private UINotificationTag m_gnbTrophyNoti;
	private UINotificationTag m_gnbItemNoti;
	private UINotificationTag m_gnbFBLeaderboardNoti;

	/// <summary>
	/// The timer starts equal to the latency, so notifications refresh on the first frame and then
	/// roughly once per second.
	/// </summary>
	private float m_updateLatency = 1f;
	private float m_updateTimer = 1f;

	private bool m_bGNBUpdate = true;

	public RectTransform rectTransform { get { return m_rectTransform; } }
	public bool IsButtonInteract { get { return m_bButtonInteraction; } set { m_bButtonInteraction = value; } }
	public float ResizedHeight { get { return m_resizedHeight; } }
	public bool EnableGNBUpdate { get { return m_bGNBUpdate; } set { m_bGNBUpdate = value; } }
	/// <summary>
	/// Order matters: messages are hidden right after being collected, the layer arrays are set
	/// before UILayerController.Initialize, and CheckUIUnlock needs m_GNBButton filled. The icons
	/// only get Initialize later, when ResizeGNB runs.
	/// </summary>
	void Awake()
	{
		m_mainCanvas = GetComponentInParent<Canvas>();
		m_rectTransform = GetComponent<RectTransform>();
		m_GNBScript = GetComponentInChildren<GMBScript>();

		m_GNBButton = GetComponentsInChildren<UIImageList>();

		m_GNBMessage = GetComponentsInChildren<GNBRequireMessage>();
		UnActiveMessage();

		BlSingleton<UILayerController>.Instance.GNBController = this;
		BlSingleton<UILayerController>.Instance.LayerArray = m_GNBScript.layerObjectArray;
		BlSingleton<UILayerController>.Instance.Background = m_GNBScript.layerBackground;
		BlSingleton<UILayerController>.Instance.loadingLayer = m_GNBScript.layerLoading;
		BlSingleton<UILayerController>.Instance.Initialize();

		m_extraIcon = GetComponentInChildren<GNBExtraIcon>();
		m_extraIcon.eventCallback += ExtraIconAnimationCallback;
		m_shopIcon = GetComponentInChildren<GNBShopIcon>();
		m_shopIcon.eventCallback += ShopIconAnimationCallback;

		CheckUIUnlock();
		
		StartCoroutine(this.ResizeGNB());

		m_bGNBUpdate = true;
	}

	void Update()
	{
		// Escape is also what Unity reports for the Android back button.
		if (Input.GetKeyDown (KeyCode.Escape))
			OnBackbuttonClicked ();


		m_updateTimer += Time.deltaTime;
		if( m_updateTimer > m_updateLatency )
		{
			UpdateNotification();
			m_updateTimer = 0;
		}
	}

	/// <summary>
	/// Waits one frame, then reads sizes. Example: sizeDelta 1080x200, scaleFactor 1, screen
	/// 720x1280 gives a target of 720x133.3, scale 0.667 on both axes, and m_resizedHeight = 200 -
	/// 133.3 = 66.7. That value is the local height lost by scaling, which the two icon menus
	/// receive.
	/// </summary>
	IEnumerator ResizeGNB()
	{
		yield return null;

		float screenX = Screen.width;
		// screenY is the screen height, so the height branch below only fires when the bar scaled
		// to the screen width would be taller than the screen.
		float screenY = Screen.height;
		float currentWidth = m_rectTransform.sizeDelta.x * m_mainCanvas.scaleFactor;
		float currentHeight = m_rectTransform.sizeDelta.y * m_mainCanvas.scaleFactor;

		Vector2 resizeLayer = new Vector2();
		resizeLayer.x = screenX * 1f;
		resizeLayer.y = resizeLayer.x * currentHeight / currentWidth;
		if (resizeLayer.x > screenX)
		{
			resizeLayer.x = screenX * 0.98f;
			resizeLayer.y = resizeLayer.x * currentHeight / currentWidth;
		}
		else if (resizeLayer.y > screenY)
		{
			resizeLayer.y = screenY * 1f;
			resizeLayer.x = resizeLayer.y * currentWidth / currentHeight;
		}

		// Turns the target pixel size into a scale factor, keeping the aspect ratio because both
		// axes share one ratio.
		resizeLayer.x = resizeLayer.x / currentWidth;
		resizeLayer.y = resizeLayer.y / currentHeight;

		m_rectTransform.localScale = resizeLayer;

		m_resizedHeight = m_rectTransform.sizeDelta.y - (m_rectTransform.sizeDelta.y * resizeLayer.y);
		
		m_extraIcon.Initialize(m_resizedHeight);
		m_shopIcon.Initialize(m_resizedHeight);
	}

	/// <summary>
	/// Any awaken (totalAwakenCount &gt; 0) unlocks all three buttons whatever the tier. Unlocking
	/// only resets image 2 to 0, so a button showing its open image 1 keeps it.
	/// </summary>
	public void CheckUIUnlock()
	{
		int buttonIndex_Stat = (int)GNBButtonOrder.Implant;
		int buttonIndex_Reseacrh = (int)GNBButtonOrder.Laboratory;
		int buttonIndex_Factory = (int)GNBButtonOrder.MineFactory;

		if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen() <= (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier
			|| BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0) {
			if (m_GNBButton[buttonIndex_Stat].currentImageIndex == 2)
				m_GNBButton[buttonIndex_Stat].SetImage(0);
		} else {
			m_GNBButton[buttonIndex_Stat].SetImage(2);
		}

		if (BlSingleton<GameSaveDataManager>.Instance.gnb_lab.GNB_Lab_Opened((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier)
			|| BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0) {
			if (m_GNBButton[buttonIndex_Reseacrh].currentImageIndex == 2)
				m_GNBButton[buttonIndex_Reseacrh].SetImage(0);
		} else {
			m_GNBButton[buttonIndex_Reseacrh].SetImage(2);
		}

		if (BlSingleton<GameSaveDataManager>.Instance.gnb_factory.GNB_Factory_Opened((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier)
			|| BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0) {
			if (m_GNBButton[buttonIndex_Factory].currentImageIndex == 2)
				m_GNBButton[buttonIndex_Factory].SetImage(0);
		} else {
			m_GNBButton[buttonIndex_Factory].SetImage(2);
		}
	}
	void UnActiveMessage()
	{
		for( int i = 0; i < m_GNBMessage.Length; ++i )
			m_GNBMessage[i].gameObject.SetActive(false);
	}
	/// <summary>
	/// With no layer open, Back first collapses an open extra or shop menu; otherwise it shows the
	/// quit confirmation, unless that popup already exists and is active. With a layer open, it
	/// calls the handler a tap on that layer's button would call, except while in-game loading is
	/// showing.
	/// </summary>
	void OnBackbuttonClicked ()
	{
		if( !BlSingleton<UILayerController>.Instance.IsLayerOpened ) {
			if (m_extraIcon.IsOpened)
				OnExtraClicked();
			else if (m_shopIcon.IsOpened)
				OnMarketClicked();
			else {
				bool showPopup = false;
				if (UIPopupManager.twoButtonPopup == null)
					showPopup = true;
				else if (!UIPopupManager.twoButtonPopup.gameObject.activeSelf)
					showPopup = true;
				if (showPopup)
					UIPopupManager.CreateTwoButtonPopup (BlSingleton<StringDataTable>.Instance.Get ("bat016"), BlSingleton<StringDataTable>.Instance.Get ("bat015"), BlSingleton<StringDataTable>.Instance.Get ("itm020"), BlSingleton<StringDataTable>.Instance.Get ("itm019"), null, delegate {
						Application.Quit ();
					});
			}
			return;
		}
		if( BlSingleton<UILayerController>.Instance.CurrentLayer != null ) {
			if( UIInGameLoadingController.ingameLoadingObject == null
				|| !UIInGameLoadingController.ingameLoadingObject.activeSelf ) {
				switch( BlSingleton<UILayerController>.Instance.CurrentLayer.GNBType() ) {
					case UILayerController.GNBLayer.Heroes:
						OnHeroClicked();
						break;
					case UILayerController.GNBLayer.Laboratory:
						OnResearchClicked();
						break;
					case UILayerController.GNBLayer.MineFactory:
						OnMineClicked();
						break;
					case UILayerController.GNBLayer.Implant:
						OnImplantClicked();
						break;
					case UILayerController.GNBLayer.ItemShop:
						OnMarketClicked();
						break;
					// Trophy and Setting live in the extra menu and both item shop layers in the
					// shop menu, so they go through those menus' handlers.
					case UILayerController.GNBLayer.Trophy:
						OnExtraClicked();
						break;
					case UILayerController.GNBLayer.Setting:
						OnExtraClicked();
						break;
					case UILayerController.GNBLayer.ItemShopData:
						OnMarketClicked();
						break;
				}
			}
		}
	}

	/// <summary>
	/// The click sound plays before the interaction check, so it sounds even when buttons are
	/// disabled. The hero notification is cleared only when a layer other than index 0 is current.
	/// </summary>
	public void OnHeroClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.Heroes))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;
		
		if (BlSingleton<UILayerController>.Instance.LayerIndex != 0) {
			BlSingleton<GNBDataManager>.Instance.enableNotificationGNBHero = false;
			this.SetNotiTagImageDisable (ref m_gnbHeroNoti);
		}
		ChangeExtraButtonImage (0);
		ChangeShopButtonImage (0);
		m_extraIcon.OnExtraIconClick(false);
		m_shopIcon.OnShopIconClick(false);

        BlSingleton<UILayerController>.Instance.OpenLayer (UILayerController.GNBLayer.Heroes);
	}
	public void OnResearchClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.Laboratory))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;
		
		// Uses the saved gnb_lab_opened flag rather than the tier test in CheckUIUnlock; when
		// locked, message 0 plays its animation instead.
		if( BlSingleton<GameSaveDataManager>.Instance.gnb_lab.gnb_lab_opened 
			|| BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ) {
			if( BlSingleton<UILayerController>.Instance.LayerIndex != 1 ) {
				BlSingleton<GNBDataManager>.Instance.enableNotificationGNBLab = false;
				this.SetNotiTagImageDisable ( ref m_gnbLabNoti );
			}
			ChangeExtraButtonImage (0);
			ChangeShopButtonImage (0);
			m_extraIcon.OnExtraIconClick(false);
			m_shopIcon.OnShopIconClick(false);

			BlSingleton<UILayerController>.Instance.OpenLayer (UILayerController.GNBLayer.Laboratory);
		}
		else {
			m_GNBMessage[0].gameObject.SetActive(true);
			m_GNBMessage[0].StartAnimation = true;
		}
	}
	public void OnMineClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.MineFactory))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;
		
		if( BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open
			|| BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ) {
			if( BlSingleton<UILayerController>.Instance.LayerIndex != 2 ) {
				BlSingleton<GNBDataManager>.Instance.enableNotificationGNBMine = false;
				this.SetNotiTagImageDisable ( ref m_gnbMineNoti );
			}
			ChangeExtraButtonImage (0);
			ChangeShopButtonImage (0);
			m_extraIcon.OnExtraIconClick(false);
			m_shopIcon.OnShopIconClick(false);
			BlSingleton<UILayerController>.Instance.OpenLayer (UILayerController.GNBLayer.MineFactory);
		}
		else {
			m_GNBMessage[1].gameObject.SetActive(true);
			m_GNBMessage[1].StartAnimation = true;
		}
	}
	/// <summary>
	/// Handles three cases in turn. It closes the implant info popup if it is shown and not already
	/// closing. Otherwise it closes the awaken sublayer if that is open, and if neither applies it
	/// opens the Implant layer. It casts LayerArray[3], so that slot must hold a UIImplantLayer.
	/// </summary>
	public void OnImplantClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.Implant))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;
		
		if( BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen() <= (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier
			|| BlSingleton<StatisticsDataManager>.Instance.implantStatistics.totalAwakenCount > 0 ) {
			UIImplantLayer implantLayerObject = (UIImplantLayer)BlSingleton<UILayerController>.Instance.LayerArray [3];
			if (implantLayerObject.popupImplantInfo.gameObject.activeSelf && !implantLayerObject.popupImplantInfo.IsClosing) {
				implantLayerObject.popupImplantInfo.Close ();
			} else {
				if (!implantLayerObject.IsAwakenLayerOpened) {
					ChangeExtraButtonImage (0);
					ChangeShopButtonImage (0);
					m_extraIcon.OnExtraIconClick (false);
					m_shopIcon.OnShopIconClick (false);

					BlSingleton<UILayerController>.Instance.OpenLayer (UILayerController.GNBLayer.Implant);
				} else
					implantLayerObject.OnCloseAwakenLayer ();
			}
		}
		else {
			m_GNBMessage[2].gameObject.SetActive(true);
			m_GNBMessage[2].StartAnimation = true;
		}

	}
	public void OnMarketClicked ()
	{
		// When the tutorial rejects this step, the tap goes to OnGemMarketClicked instead, which
		// runs its own tutorial check.
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.Extra)) {
			OnGemMarketClicked();
			return;
		}

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;
		
		// The shop button's image holds the menu state: 0 opens the menu and closes any layer, 1
		// closes the layer and collapses the menu, and 2 does nothing.
		if( m_GNBButton[4].currentImageIndex == 0 ) {
			m_shopIcon.OnShopIconClick();
			if( BlSingleton<UILayerController>.Instance.LayerIndex >= 0 )
				BlSingleton<UILayerController>.Instance.CurrentLayer.Close ();

			ChangeShopButtonImage(1);
			ChangeExtraButtonImage(0);
			m_extraIcon.OnExtraIconClick(false);
		}
		else if( m_GNBButton[4].currentImageIndex == 1 ) {
			if( BlSingleton<UILayerController>.Instance.LayerIndex >= 0 )
				BlSingleton<UILayerController>.Instance.CurrentLayer.Close ();
			ChangeShopButtonImage (0);
			m_shopIcon.OnShopIconClick(false);
		}
	}

	public void OnGemMarketClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.ItemShop))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;

		if( BlSingleton<UILayerController>.Instance.LayerIndex != 4 ) {
			BlSingleton<GNBDataManager>.Instance.enableNotificationGNBItem = false;
			this.SetNotiTagImageDisable ( ref m_gnbItemNoti );
		}
		ChangeShopButtonImage (1);
		m_extraIcon.OnExtraIconClick(false);
		m_shopIcon.OnShopIconClick(false);

        BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.GNBLayer.ItemShop);
		// Records which shop layer was opened; OnDtaMarketClicked sets 1.
		GarleVex.Instance.shopID = 0;
	}

	public void OnDtaMarketClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.ItemShopData))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;

		if( BlSingleton<UILayerController>.Instance.LayerIndex != 7 ) {
			BlSingleton<GNBDataManager>.Instance.enableNotificationGNBItem = false;
			this.SetNotiTagImageDisable ( ref m_gnbItemNoti );
		}
		Together.TGSDK.CheckPoints ();
		// When offline, dataController.init(0) runs before the ItemShopData layer opens.
		if(Application.internetReachability == NetworkReachability.NotReachable){
			GarleVex.Instance.dataController.init(0);
		}
		ChangeShopButtonImage (1);
		m_extraIcon.OnExtraIconClick(false);
		m_shopIcon.OnShopIconClick(false);

        BlSingleton<UILayerController>.Instance.OpenLayer(UILayerController.GNBLayer.ItemShopData);
		GarleVex.Instance.shopID = 1;
	}
	
	public void OnExtraClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.Extra))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;
		
		// Image 0 opens the menu. Image 1 closes the current layer if there is one, otherwise it
		// collapses the menu. Image 2 asks the current layer, cast as UISettingLayer, to close.
		if( m_GNBButton[5].currentImageIndex == 0 ) {
			m_extraIcon.OnExtraIconClick();
			if( BlSingleton<UILayerController>.Instance.LayerIndex >= 0 )
				BlSingleton<UILayerController>.Instance.CurrentLayer.Close ();

			ChangeExtraButtonImage(1);
			ChangeShopButtonImage(0);
			m_shopIcon.OnShopIconClick(false);
		}
		else if( m_GNBButton[5].currentImageIndex == 1 ) {
			if( BlSingleton<UILayerController>.Instance.LayerIndex >= 0 )
				BlSingleton<UILayerController>.Instance.CurrentLayer.Close ();
			else {
				ChangeExtraButtonImage (0);
				ChangeShopButtonImage (0);
				m_extraIcon.OnExtraIconClick(false);
			}
		}
		else if( m_GNBButton[5].currentImageIndex == 2 ) {
			if( BlSingleton<UILayerController>.Instance.LayerIndex >= 0 )
				(BlSingleton<UILayerController>.Instance.CurrentLayer as UISettingLayer).OnCloseButtonClickedAtContext ();
		}
	}
	public void OnSettingClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.Setting))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;

        // The extra button keeps image 1 while the Setting layer is open, so Back and a later tap
        // route through OnExtraClicked.
        ChangeExtraButtonImage(1);
		m_extraIcon.OnExtraIconClick(false);
        BlSingleton<UILayerController>.Instance.OpenLayer (UILayerController.GNBLayer.Setting);
	}

	/// <summary>
	/// Has no tutorial or interaction gate. Setting the pref to 1 stops
	/// UpdateNotification_FBLeaderboard from showing its tag again across sessions.
	/// </summary>
	public void OnSocialClicked ()
	{
		Application.OpenURL ("https://www.facebook.com/ExampleStudioPage");
		PlayButtonClickSound();

		PlayerPrefs.SetInt ("FBLeaderboard", 1);
		if (m_gnbFBLeaderboardNoti != null)
			this.SetNotiTagImageDisable ( ref m_gnbFBLeaderboardNoti );

		ChangeExtraButtonImage(0);
		ChangeShopButtonImage(0);
		m_extraIcon.OnExtraIconClick(false);
	}

	public void OnTrophyClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.Trophy))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;

        ChangeExtraButtonImage(1);
		m_extraIcon.OnExtraIconClick(false);
        BlSingleton<UILayerController>.Instance.OpenLayer (UILayerController.GNBLayer.Trophy);
	}

	public void OnLeaderboardClicked ()
	{
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid (TutorialSubStepUserAction.Type.GNB_Select, GNBButtonOrder.LeaderBoard))
			return;

		if (!BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle)) {
			return;
		}
		PlayButtonClickSound();
		if (!m_bButtonInteraction)
			return;

		ChangeExtraButtonImage(0);
		ChangeShopButtonImage(0);
		m_extraIcon.OnExtraIconClick (false);

        BlSingleton<TZGameCenterManager>.Instance.ShowLeaderboard();
	}
	
	/// <summary>
	/// Only GNBLayer values 0 to 4 change a button; they must match button indices 0 to 4.
	/// </summary>
	public void ChangeToGNBOpenImage(UILayerController.GNBLayer layerType)
	{
        int iLayerType = (int)layerType;
        if (iLayerType > 4)
            return;
		
        m_GNBButton[iLayerType].SetImage(1);
	}

    public void ChangeToGNBButtonImage(UILayerController.GNBLayer layerType)
    {
        int iLayerType = (int)layerType;
        // Layers above 4 belong to the extra or shop menus, so closing one resets both menu
        // buttons instead.
        if (iLayerType > 4)
        {
            ChangeExtraButtonImage(0);
            ChangeShopButtonImage(0);
            return;
        }

        m_GNBButton[iLayerType].SetImage(0);
    }

	public void ChangeExtraButtonImage(int imageIndex)
	{
		m_GNBButton[5].SetImage(imageIndex);
	}

	public void ChangeShopButtonImage(int imageIndex)
	{
		m_GNBButton[4].SetImage(imageIndex);
	}

	/// <summary>
	/// Turning off EnableGNBUpdate freezes every tag where it is; none are removed.
	/// </summary>
	private void UpdateNotification()
	{
		if (!this.m_bGNBUpdate)
			return;

		this.UpdateNotification_Hero ();
		this.UpdateNotification_Lab ();
		this.UpdateNotification_Mine ();
		this.UpdateNotification_Trophy ();
		this.UpdateNotification_Item ();
		this.UpdateNotification_Implant ();
		this.UpdateNotification_FBLeaderboard ();
	}

	private void UpdateNotification_Hero()
	{
		bool isFindEnableUi = false;
		int heroUiCount = 6;
		// The condition ignores i, so the loop decides on its first pass, giving the same result
		// as a single check of enableNotificationGNBHero.
		for (int i = 1; i < heroUiCount; ++i) {
			if (BlSingleton<GNBDataManager>.Instance.enableNotificationGNBHero) {
				RectTransform heroButton = m_GNBScript.buttonObjectArray [0];

				SetNotiTagImageToButton (heroButton, ref m_gnbHeroNoti);
				isFindEnableUi = true;
				break;
			}
		}
		if( m_gnbHeroNoti != null && isFindEnableUi == false)
			this.SetNotiTagImageDisable ( ref m_gnbHeroNoti );
	}

	private void UpdateNotification_Lab()
	{
		// While the lab is not open this returns early, so an existing lab tag is neither moved
		// nor removed.
		if( !BlSingleton<GameSaveDataManager>.Instance.gnb_lab.gnb_lab_opened )
			return;
		bool isFindEnableUi = false;
        int heroUiCount = 5;
		for (int i = 0; i < heroUiCount; ++i) {
			if (BlSingleton<GNBDataManager>.Instance.enableNotificationGNBLab) {
				RectTransform heroButton = m_GNBScript.buttonObjectArray [1 /* Lab */];
				
				SetNotiTagImageToButton (heroButton, ref m_gnbLabNoti);
				isFindEnableUi = true;
				break;
			}
		}
		if( m_gnbLabNoti != null && isFindEnableUi == false)
			this.SetNotiTagImageDisable ( ref m_gnbLabNoti );
	}

	private void UpdateNotification_Mine()
	{
		if( !BlSingleton<GameSaveDataManager>.Instance.gnb_factory.Is_GNB_Factory_Open )
			return;

		if( BlSingleton<GNBDataManager>.Instance.enableNotificationGNBMine ) {
			RectTransform heroButton = m_GNBScript.buttonObjectArray [2 /* MINE */];
			SetNotiTagImageToButton (heroButton, ref m_gnbMineNoti);
		}
		else {
			if( m_gnbMineNoti != null && !BlSingleton<GNBDataManager>.Instance.enableNotificationGNBMine )
				this.SetNotiTagImageDisable ( ref m_gnbMineNoti );
		}
	}

	/// <summary>
	/// Shows one tag if any of the 15 enableUpgradeTrophy entries is true. It goes on the extra
	/// button when the menu is closed, or on the trophy button inside the menu when it is open. For
	/// an 80x60 button that places it at (20, 18) or (20, -12).
	/// </summary>
	private void UpdateNotification_Trophy()
	{
		bool isFindEnableUi = false;
		int heroUiCount = 15;
		for (int i = 0; i < heroUiCount; ++i) {
			if (BlSingleton<GNBDataManager>.Instance.enableUpgradeTrophy[i] == true) {
				RectTransform heroButton = null;

				if (m_extraIcon.IsOpened == false) {
					heroButton = m_GNBScript.buttonObjectArray [5];
					SetNotiTagImageToButton (heroButton, ref m_gnbTrophyNoti, 0.25f, 0.3f);
				}
				else
				{
					heroButton = m_GNBScript.buttonObjectArray[7];
					SetNotiTagImageToButton(heroButton, ref m_gnbTrophyNoti, 0.25f, -0.2f);
				}
				isFindEnableUi = true;
				break;
			}
		}
			
		if( isFindEnableUi == false && m_gnbTrophyNoti != null)
			this.SetNotiTagImageDisable ( ref m_gnbTrophyNoti );
	}

	private void UpdateNotification_Item()
	{
		if( BlSingleton<GNBDataManager>.Instance.enableNotificationGNBItem ) {
			RectTransform heroButton = m_GNBScript.buttonObjectArray [4 /* ITEM */];
			SetNotiTagImageToButton (heroButton, ref m_gnbItemNoti);
		}
		else {
			if( m_gnbItemNoti != null && !BlSingleton<GNBDataManager>.Instance.enableNotificationGNBItem )
				this.SetNotiTagImageDisable ( ref m_gnbItemNoti );
		}
	}

	private void UpdateNotification_Implant()
	{
		
	}

	/// <summary>
	/// The tag is never removed here; only OnSocialClicked clears it.
	/// </summary>
	private void UpdateNotification_FBLeaderboard()
	{
		if( PlayerPrefs.GetInt ("FBLeaderboard", 0) == 1 )
			return;

		if (PlayerPrefs.GetInt ("FBLeaderboard", 0) == 0) {
			RectTransform heroButton = null;


			if (m_extraIcon.IsOpened == false) {
				heroButton = m_GNBScript.buttonObjectArray [5];
				SetNotiTagImageToButton (heroButton, ref m_gnbFBLeaderboardNoti, 0.25f, 0.3f);
			} else {
				heroButton = m_GNBScript.buttonObjectArray [9];
				SetNotiTagImageToButton (heroButton, ref m_gnbFBLeaderboardNoti, 0.25f, -0.2f);
			}
		}
	}

	/// <summary>
	/// Reuses the caller's tag if it has one, otherwise borrows one from the manager. The appear
	/// animation plays only on borrowing, so the once-a-second refresh re-parents and positions the
	/// tag without replaying it. The offset is a fraction of the button size: 0.25 and 0.3 on a
	/// 200x120 button gives (50, 36).
	/// </summary>
	private void SetNotiTagImageToButton(RectTransform buttonTM, ref UINotificationTag gnbNoti, float positionByImageSizeRateX = 0.25f, float positionByImageSizeRateY = 0.3f)
	{
        bool isFind = false;
        if (gnbNoti == null)
        {
            isFind = true;
        }

        if (isFind)
        {
            gnbNoti = BlSingleton<UINotificationManager>.Instance.GetNotificationTag();
        }

		gnbNoti.gameObject.SetActive (true);
		gnbNoti.rectTransform.SetParent (buttonTM);
		gnbNoti.rectTransform.localScale = Vector3.one;
		gnbNoti.rectTransform.localPosition = new Vector3 (buttonTM.sizeDelta.x * positionByImageSizeRateX, buttonTM.sizeDelta.y * positionByImageSizeRateY);

        if (isFind)
        {
            gnbNoti.PlayAnimation();
        }
	}

	/// <summary>
	/// Clears the caller's field through ref, so the next show borrows a fresh tag and plays its
	/// appear animation. A null tag is ignored.
	/// </summary>
	private void SetNotiTagImageDisable(ref UINotificationTag gnbNoti)
	{
		if (gnbNoti == null)
			return;
		
		BlSingleton<UINotificationManager>.Instance.ReturnNotificationTag (gnbNoti);
		gnbNoti.PlayDisappearAnimation ();
		gnbNoti = null;
	}

	/// <summary>
	/// Moves an existing trophy tag as the menu starts opening or finishes closing, so it follows
	/// the visible button without waiting for the next refresh. The leaderboard tag is moved only
	/// by its own refresh.
	/// </summary>
	public  void ExtraIconAnimationCallback (GNBExtraIcon sender, GNBExtraIcon.AnimationType eventType) {
		switch (eventType) {
		case GNBExtraIcon.AnimationType.StartOpenAnimation :
			if (m_gnbTrophyNoti != null)
				SetNotiTagImageToButton(m_GNBScript.buttonObjectArray[7], ref m_gnbTrophyNoti, 0.25f, -0.2f);
			break;
		case GNBExtraIcon.AnimationType.EndCloseAnimation :
			if (m_gnbTrophyNoti != null)
				SetNotiTagImageToButton(m_GNBScript.buttonObjectArray[5], ref m_gnbTrophyNoti, 0.25f, 0.3f);
			break;
		default :
			break;
		}
	}

	public  void ShopIconAnimationCallback (GNBShopIcon sender, GNBShopIcon.AnimationType eventType) {
	}

	private void PlayButtonClickSound()
	{
		BlSoundManager.Instance.Play (BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav", 1f, false, 1f);
	}
}
