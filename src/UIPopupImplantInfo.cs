using UnityEngine;
using UnityEngine.UI;

public class UIPopupImplantInfo : UIPopup
{
    [SerializeField] protected UnityEngine.UI.Text m_headContextText;
    [SerializeField] protected UnityEngine.UI.Text m_tailContextText;
    [SerializeField] protected UnityEngine.UI.Text m_implantNameText;
    [SerializeField] protected UnityEngine.UI.Text m_implantLevelText;
    [SerializeField] protected UnityEngine.UI.Text m_implantAbilityText;
    [SerializeField] protected UnityEngine.UI.Image m_implantIcon;
    [SerializeField] protected UIDoubleTextButton m_button;
    private UIImplantTableUser    m_implantTableUser;
    private int m_implantLevel;
    private GNBDataTableImplant.Category m_implantType;

    /// <summary> UIPopup 열기 애니메이션 오버라이드 (Scale) </summary>
    protected override UIPopup.AnimationType OpenAnimationType ()
    { return UIPopup.AnimationType.Scale; }

    /// <summary> UIPopup 닫기 애니메이션 오버라이드 (Scale) </summary>
    protected override UIPopup.AnimationType CloseAnimationType ()
    { return UIPopup.AnimationType.Scale; }

    /// <summary> 닫힌상태에서 초기화 </summary>
    protected override void OnFinishClosedAnimation()
    { this.gameObject.SetActive(false); }

    /// <summary> UIPopup 팝업창 열림 애니메이션</summary>
    protected override void OnStart()
    {
        SetTitleText();
        SetHeadContextText();
        SetButtonNameText();
    }

    private void Update()
    {
        // PC 테스트용 (ESC)
        if (Input.GetKeyDown(KeyCode.Escape)) Close();
    }

    /// <summary> 초기화 - 임플란트 정보 대입 </summary>
    public void Initialize(UIImplantTableUser tableUser, Sprite icon, string implantName, 
                            string implantLevelText, string implantAbilityText, int implantLevel, GNBDataTableImplant.Category implantType)
    {
        m_implantTableUser = tableUser;
        m_implantLevel = implantLevel;
        m_implantType = implantType;
        SetImplantInfo(icon, implantName, implantLevelText, implantAbilityText);

        SetTailContextText();
        SetButtonCrystalText();
        CheckButtonState(GetCrystalCost());
    }

    /// <summary> 판매 버튼 클릭 </summary>
    public void OnButtonClicked()
    {
        int crystalCost = GetCrystalCost();     // 필요 크리스탈 개수
        int returnedBiochip = GetReturnedBiochip(); // 반환 바이오칩 개수
        if (CheckButtonState(crystalCost) == false) return;

        int cat = (int)m_implantType;

        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openList[cat] = false;                     // 판매 임플란트 랜덤 오픈 불활성화
        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.levelList[cat] = 0;                        // 판매 임플란트 레벨 0으로
        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Remove(cat);                   // 랜덤오픈 리스트에서 판매 임플란트 제거
        
        BlSingleton<GameSaveDataManager>.Instance.gnb_implant.bioChip += returnedBiochip;          // 바이오칩 추가
        BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Use(crystalCost);               // 크리스탈 소모
        BlSingleton<StatisticsDataManager>.Instance.itemStatistics.SetUsedCrystal(crystalCost);    // 통계 크리스탈 소모

        // 임플란트 테이블 갱신
        if (m_implantTableUser != null)
        { m_implantTableUser.UpdateTableList(); }

        Close();
    }

    /// <summary> 현재 판매 임플란트 보유 바이오칩 수 받아오기 </summary>
    private int GetReturnedBiochip()
    {
        int index = BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count - 1;
        index = index > 0 ? index : 0;  // 음수 방지
        int requiredBiochip = BlSingleton<HeroDataTableImplantRequiredChip>.Instance.Get(index).requiredChipAmount;
        float sellRate = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SellImplantRateOfReturnBiochip).value;

        // 레벨에 해당하는 누적 바이오칩 개수는 기존에 있던 GNBDataTableImplant 참고.
        // 현재 오픈된 임플란트 수
        // 임플란트 판매시 반환되는 바이오칩 개수는 임플란트 오픈 가격 + (레벨별 합산 소모 바이오칩 * 판매 비율)
        int requiredBiochipForLevel = 0;
        for (int i = m_implantLevel; i > 1; --i)    // 현재 레벨부터 2레벨까지 더하기
        { requiredBiochipForLevel += BlSingleton<GNBDataTableImplant>.Instance.Get(m_implantType, i).requiredBioChips; }

        int result = requiredBiochip + (int)((requiredBiochipForLevel) * sellRate);
        return result;
    }

    /// <summary> 현재 판매 임플란트 판매 비용 크리스탈 받아오기 </summary>
    private int GetCrystalCost()
    {
        int basisCost = (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SellImplantBasisCostCrystal).value;
        float increaseCost = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SellImplantIncreaseCostCrystal).value;
        basisCost += (int)(increaseCost * BlSingleton<GameSaveDataManager>.Instance.gnb_implant.openImplant.Count);
        basisCost = BlMath.RoundNumber(basisCost, 1);

        return basisCost;
    }

    /// <summary> 임플란트 이미지, 이름, 레벨 텍스트, 능력치 텍스트 대입 </summary>
    private void SetImplantInfo(Sprite icon, string implantName, string implantLevel, string implantAbility)
    {
        m_implantIcon.sprite = icon;
        m_implantNameText.text = implantName;
        m_implantLevelText.text = implantLevel;
        m_implantAbilityText.text = implantAbility;
    }

    /// <summary> 팝업 제목 텍스트 갱신 </summary>
    private void SetTitleText()
    {
        m_popupTitleText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("imp067"));      // "판매"
    }

    private void SetHeadContextText()
    {
        m_headContextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("imp069"));    // "는 40Stage를 클리어 한 데이터이며, 40Stage 미만일 경우 판매가 불가능합니다."
    }

    /// <summary> 출력 바이오칩 수, 미입장 조건 텍스트 갱신 </summary>
    private void SetTailContextText()
    {
        int returnedBiochip = GetReturnedBiochip();     // 반환 바이오칩 개수
        // 출력 바이오칩 개수 텍스트 색상 변경
        string str = string.Format("<color=#ffA000>{0}</color>", returnedBiochip);
        str = string.Format(BlSingleton<StringDataTable>.Instance.Get("imp070"), str);   // 출력 바이오칩: {0}
        m_tailContextText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, str);
    }

    /// <summary> 버튼명 텍스트 갱신 </summary>
    private void SetButtonNameText()
    {
        m_button.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("imp068"));
    }

    /// <summary> 버튼 비용 텍스트 갱신 </summary>
    private void SetButtonCrystalText()
    {
        int crystalCost = GetCrystalCost();     // 필요 크리스탈 개수
        m_button.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, crystalCost.ToString());
    }

    /// <summary> 현재 특수능력 판매 버튼 상태 체크 </summary>
    private bool CheckButtonState(int costCrystal)
    {
        bool result = true;
        if (BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Get() < costCrystal) result = false;

        m_button.SetButtonInteractable(result, true);

        return result;
    }
}
