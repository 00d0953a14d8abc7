using UnityEngine;
using UnityEngine.UI;

public class UIImplantLayer : UILayer
{    
    #region !@# 인플란트에서 사용하는 뷰 변수

    public Text            m_bioChipText;                                   // 소지한 바이오칩 텍스트
    private BlTable        m_table;                                         // 임플란트 테이블
    public Image           m_awakenBackground;                              // 각성 배경 이미지
    private UIAwakenLayer  m_awakenLayer;                                   // 각성 레이어
    public UILayerButton   m_awakenButton;                                  // 각성 버튼
    public UIDoubleTextButton m_pullUpButton;                               // 임플란트 활성 버튼
    [SerializeField] private Text m_awakenTitle;                            // 임플란트 각성 제목
    [SerializeField] private Text m_awakenExplainText;                      // 임플란트 각성 설명
    private UIImplantExplain m_explantObject;                               // 임플란트 설명창(도전모드 각성 해금 시 On/Off)
    #endregion

    /// <summary> 각성 레이어의 열림 여부 </summary>
    public bool IsAwakenLayerOpened { get { return m_awakenLayer == null ? false : m_awakenLayer.gameObject.activeSelf; } }
    
    /// <summary> 임플란트 정보를 위한 데이터 </summary>
    private int     m_requireBioChip;                                          // 요구하는 바이오칩
    private float   m_updateLatency = 0.5f, m_updateTime = 0.5f;        // 갱신 시간
    public  UIPopupImplantInfo popupImplantInfo;

    /// <summary>
    /// 바이오칩 테스트용 버튼
    /// </summary>
    public void AddTestBioChip()
    { BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip += 90000000; }

    /// <summary>
    /// 현재 레이어의 식별자 게터
    /// </summary>
    /// <returns>GNBLayer enum</returns>
    public override UILayerController.GNBLayer GNBType()
    { return UILayerController.GNBLayer.Implant; }

    /// <summary>
    /// 레이어가 열리면서 사용하는 애니메이션
    /// </summary>
    /// <returns>ScaleUp</returns>
    protected override UILayer.SceneAnimation OpenAnimation()
    { return SceneAnimation.ScaleUp; }

    /// <summary>
    /// 레이어가 닫히면서 사용하는 애니메이션
    /// </summary>
    /// <returns>ScaleDown</returns>
    protected override UILayer.SceneAnimation CloseAnimation()
    { return SceneAnimation.ScaleDown; }

    /// <summary>
    /// 레이어가 열렸을 때 호출되는 메소드
    /// </summary>
    public override void OnLevelEnter(BlMemoryStream memoryStream)
    {    
        memoryStream.SeekToBegin();

        // 1. 유저 정보를 불렁온다.
        m_table.LoadTableAllInfo(memoryStream);

        // 2. 각성 레이어의 열림 여부를 처리한다.
        bool isOpen = memoryStream.ReadBool();
        if (m_awakenLayer != null && isOpen == true)
        {
            m_awakenLayer.gameObject.SetActive(isOpen);
            m_awakenBackground.gameObject.SetActive(isOpen);
        }
    }

    /// <summary>
    /// 레이어가 닫힐 때 호출되는 메소드
    /// </summary>
    public override void OnLevelExit(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();

        // 1. 테이블 정보를 저장한다.
        m_table.SaveTableAllInfo(memoryStream);

        // 2. 각성 정보를 저장한다.
        memoryStream.Write(m_awakenLayer.gameObject.activeSelf);
    }

    /// <summary>
    /// 레이어가 시작될 때 호출되는 메소드
    /// </summary>
    protected override void OnAwake()
    {
        m_table       = GetComponentInChildren<BlTable>();
        m_awakenLayer = GetComponentInChildren<UIAwakenLayer>();
        
        // 각성 레이어를 비활성화
        m_awakenLayer.gameObject.SetActive(false);
        if (m_awakenBackground != null)
        { m_awakenBackground.gameObject.SetActive(false); }
        
        m_explantObject = GetComponentInChildren<UIImplantExplain>(true);
        m_explantObject.CheckImplantExplain();

        m_callBack += ImplantCallBack;
    }

    private void Start()
    {
        m_pullUpButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("imp005"));

        // 2. 임플란트 정보 얻기
        GetData (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count);
        // 3. 임플란트 해금 비용
        RefreshRequireBioChip ();
        // 4. 각성 설명
        RefreshAwakenExplain ();
        // 4. 각성 버튼 상태 확인
        CheckAwakenButtonState();
    }

    /// <summary>
    /// 레이어가 갱신될 때 호출되는 메소드
    /// </summary>
    protected override void OnUpdate()
    {
        m_updateTime += Time.deltaTime;
        if (m_updateTime >= m_updateLatency)
        {
            // 1. 임플란트 정보 얻기
            GetData (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count);
            // 2. 소지 바이오칩 갱신
            RefreshCurrency ();
            // 3. 임플란트 해금 비용 갱신
            RefreshRequireBioChip ();
            // 4. 각성 버튼 상태 확인
            CheckAwakenButtonState();
            m_updateTime -= m_updateLatency;
        }

        // 5. 임플란트 버튼 상태 확인
        CheckPullUpButtonState();
    }

    /// <summary>  소지한 바이오칩 텍스트를 갱신한다.  </summary>
    public void RefreshCurrency()
    {
        if (m_bioChipText != null)
        {
            m_bioChipText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip.ToString());
        }
    }

    /// <summary>  해금 비용 갱신은 텍스트  </summary>
    public void RefreshRequireBioChip()
    {
        if (m_pullUpButton != null)
        {
			if(BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count < 22)
			{
				m_pullUpButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B,m_requireBioChip.ToString());
			}
			else
			{
				m_pullUpButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, "0");
			}
        }
    }

    /// <summary> 각성 해금 조건 만족 시 갱신은 텍스트 </summary>
    private void RefreshEnableRequireAwakenTier()
    {
        m_strBuilder.Length = 0;
        m_strBuilder.AppendFormat("<size=25>{0}</size>", BlSingleton<StringDataTable>.Instance.Get("imp002"));   // "각성"
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_strBuilder);
        m_awakenButton.ButtonText.text = m_strBuilder.ToString();
    }

    /// <summary>각성 해금 조건 미만족 시 갱신은 버튼 텍스트</summary>
    private void RefreshDisableAwakenPopupButton()
    {
        // 각성
        m_strBuilder.Length = 0;
        m_strBuilder.AppendFormat("<size=25>{0}</size>\n", BlSingleton<StringDataTable>.Instance.Get("imp002"));
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_strBuilder);
        // 티어 n해금
        m_strBuilder.AppendFormat("<size=20>{0} {1}</size>",
                                BlSingleton<StringDataTable>.Instance.Get("imp004"),   // "해금"
                                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen());
        LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, m_strBuilder);
        m_awakenButton.ButtonText.text = m_strBuilder.ToString();
    }

    /// <summary> 각성 설명 텍스트 갱신 </summary>
    private void RefreshAwakenExplain()
    {
        m_awakenTitle.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("imp002"));
        m_awakenExplainText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("imp051"));
    }

    /// <summary> 다른 화면에서 인플란트 화면으로 돌아올 때 Update 초기화 </summary>
    protected override void Disable()
    { m_updateTime = m_updateLatency; }

    /// <summary>  UILayer에서 상속 받은 함수. 인게임에서 사용할 콜백함수  </summary>
    protected void ImplantCallBack(UILayer layer, EventLayer eventLayer)
    {
        switch (eventLayer)
        {
            case EventLayer.WillBeClose:
                {
                    if (m_awakenLayer.gameObject.activeSelf)   m_awakenLayer.Close();
                }
                break;
            case EventLayer.Closed:
                {
                    // 임플란트 정보 팝업 닫기
                    if (popupImplantInfo != null)
                        popupImplantInfo.gameObject.SetActive(false);
                    
                    // 인플란트 레이어 닫기
                    m_rectTransform.gameObject.SetActive(false);
                }
                break;
        }
    } 

    /// <summary> 바이오칩 소지여부 체크 </summary>
    private bool CheckRequireCurrency()
    {
        bool result = true;
        if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip < m_requireBioChip) result = false;
        return result;
    }

    /// <summary> 각성 버튼 상태 체크 </summary>
	private void CheckAwakenButtonState()
	{
		if (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier >= BlSingleton<GameSaveDataManager>.Instance.gnb_implant.GNB_Awaken_MinimumTierIdentifierToOpen())
		{
			m_awakenButton.SetButtonInteractable(true, true);
            RefreshEnableRequireAwakenTier();
        }
		else
		{
			m_awakenButton.SetButtonInteractable(false, true);
            RefreshDisableAwakenPopupButton();
        }
	}

    /// <summary> 임플란트 버튼 상태 체크 </summary>
    private void CheckPullUpButtonState()
    {
        if (CheckRequireCurrency() == true && 
            BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count < 22 && 
            m_table.IsAnimation == false)    // 애니메이션끝난 후 버튼 활성화
        { m_pullUpButton.SetButtonInteractable(true, true); }
        else
        { m_pullUpButton.SetButtonInteractable(false, true); }
    }

    /// <summary> 각성 버튼 클릭 </summary>
	public void OnAwakenClick()
	{
		BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav");
		if (m_awakenLayer != null)
		{
            m_awakenLayer.gameObject.SetActive(true);
            m_awakenLayer.Open();
        }
	}

    /// <summary> 임플란트 구하기 버튼 클릭 </summary>
    public void OnPullUpImplantClick()
    {
        GetData(BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openCount);

        if (CheckRequireCurrency() == false) return;

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav");

        while (true)
        {
            int newImplantIndex = Random.Range(0, 22);    // 총 22개 임플란트 뽑기

            if (BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Contains(newImplantIndex) == false)
            {
                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip -= m_requireBioChip;      // 사용 바이오칩
                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openList[newImplantIndex] = true;
                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[newImplantIndex] = 1;

                BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Add(newImplantIndex);
                BlSingleton<StatisticsDataManager>.Instance.implantStatistics.SetAcquiredImplant(BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count);

                if (newImplantIndex == 21)
                { TZSceneHelper.Scene().GetZombieHealthBarController().InitializeWaveInfo(); }

                GetData(BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openCount);
                m_table.UpdateCellList();
                BlSingleton<GameSaveDataManager>.Instance.FileSave();
                BlSingleton<StatisticsDataManager>.Instance.FileSave();

                break;
            }
        }
        RefreshRequireBioChip();
        CheckPullUpButtonState();
        m_explantObject.CheckImplantExplain();  // 설명창 업데이트
    }

    /// <summary> 임플란트 개방 시 소모하는 바이오칩 수 </summary>
    /// <param name="implantCount"></param>
    private void GetData(int implantCount)
    { m_requireBioChip = BlSingleton<HeroDataTableImplantRequiredChip>.Instance.Get(implantCount).requiredChipAmount; }

	/// <summary> 각성 Close </summary>
	public void OnCloseAwakenLayer()
	{ if (m_awakenLayer != null && IsAwakenLayerOpened) m_awakenLayer.Close(null); }
}
