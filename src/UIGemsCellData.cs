using UnityEngine;
using UnityEngine.UI;

public class UIGemsCellData : MonoBehaviour
{
    public Image            m_cellSaleTag;                     /// 셀 할인 태그
    public UIImageList      m_cellInfoTag;                     /// 셀 정보 태그
    public UIStrikeLine     m_strikeLine;                      /// 취소선

    private Image           m_cellIcon;                        /// 셀 이미지
    private Text            m_cellNameText;                    /// 셀 명칭 텍스트
    private Text            m_cellExplainText;                 /// 셀 설명 텍스트
    public UIDoubleTextButton m_cellButton;                      /// 셀 가격 버튼


    private UIImageList     m_itemImageList;                   /// 아이템 이미지 리스트
    private UIGemsData      m_gemsData;                        /// 현재 보석 정보

    /// <summary>
    /// 각 컴포넌트 대입
    /// </summary>
    private void Awake()
    {
        // 변수 대입
        m_cellIcon = GetComponentsInChildren<Image>()[2];

        Text[] cellTextArray = GetComponentsInChildren<Text>();
        m_cellNameText = cellTextArray[0];
        m_cellExplainText = cellTextArray[1];

        // 최초 가치, 인기 이미지를 각 언어팩에 맞는 이미지로 수정해준다.
        string curLanguage = LocalizeImage.GetCurLanguage();            // 현재 언어
        string popularImgPath       = "Scene/LocalizeImg/tag_popular_" + LocalizeImage.LanguageMap[curLanguage];      // 인기 이미지 경로 생성
        string bestvalueImaegPath   = "Scene/LocalizeImg/tag_bestvalue_" + LocalizeImage.LanguageMap[curLanguage];     // 최고가치 이미지 경로 생성

        // 인기 이미지 로딩 (*현재 인기 이미지에 대한 설정이 없을 수 있으니까 null체크)
        Sprite popularImage = Resources.Load<Sprite>(popularImgPath);
        if (popularImage != null)
        {
            m_cellInfoTag.Images[1] = popularImage;
        }

        // 최고가치 이미지 로딩
        Sprite bestvalueImaegImage = Resources.Load<Sprite>(bestvalueImaegPath);
        if (bestvalueImaegImage != null)
        {
            m_cellInfoTag.Images[2] = bestvalueImaegImage;
        }
    }

    /// <summary>
    /// 본 오브젝트 호출시 다음과 같이 변경한다.
    /// </summary>
    private void Start()
    {
        m_cellButton.SecondText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("itm003"));
    }

    /// <summary>
    /// 보석 정보를 대입하기 위한 설정
    /// </summary>
    /// <param name="iconImage">모든 아이템을 저장한 이미지 리스트</param>
    /// <param name="gemsData">현재 보석 정보</param>
    public void SetItemType(UIImageList iconImage, UIGemsData gemsData)
    {
        m_itemImageList = iconImage;
        m_gemsData = gemsData;

        // 텍스트 대입
        RefrshGemPriceText();
        RefreshCellNameText();
        RefreshCellExplainText();


        // 크리스탈 종류에 맞는 이미지를 설정하여 대입한다.
        m_cellIcon.sprite = m_itemImageList.Images[(int)gemsData.crystalType];

        CheckCellTag();

        // 첫 구매 설정
        if ((int)m_gemsData.crystalType == 0 && PlayerPrefs.GetInt("StarterPackBought") == 1)
        {
            m_cellButton.SetButtonImage(false);
            m_cellButton.UIButton.enabled = false;
        }
        else
        {
            m_cellButton.SetButtonImage(true);
            m_cellButton.UIButton.enabled = true;
        }
    }

    /// <summary>
    /// 구입 버튼 클릭
    /// </summary>
    public void OnBuyButtonClick()
    {
        // 튜토리얼 예외처리
        if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc)) { return; }

        if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasPayForRemoveAd == true
            && m_gemsData.order == 7)
        { return; }

        BlSoundManager.Instance.Play(BlAudioSource.Type.Effect, "UI_button_touch(-3d).wav");

        BlSingleton<UILayerController>.Instance.ShowLoadingLayer();
        IAPHelper.Instance.purchaseItem(m_gemsData.GemDataRecord.id, handleIAPEvent);
    }

    private void handleIAPEvent(object sender, IAPHelper.IAPEventArgs arg)
    {
        BlSingleton<UILayerController>.Instance.HideLoadingLayer();
        Debug.Log(string.Format("result {0}, {1}, {2}",
                arg.result.ToString(),
                arg.eventCode.ToString(),
                arg.eventMsg
                ));

        if (arg.result && arg.eventCode == IAPHelper.IAPEventArgs.IAPEventCode.IAP_SUCCESS)
        {
            // 여부 판단
            if (m_gemsData.crystalType == CrystalType.Crystal_month)                // 월간
            {
                // 이전 데이터가 없었다면 효과를 표시한다.
                if (!BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyDiamond)
                { ((UIItemShopLayer)BlSingleton<UILayerController>.Instance.LayerArray[4]).PlayCrystalFlyEffect(30); }
                // 31일 동안에만 열러야 하니까 29일만 각인.
                BlSingleton<GameSaveDataManager>.Instance.systemInfo.leftDiamondDays += 29;
                BlSingleton<GameSaveDataManager>.Instance.FileSave();
            }
            else if (m_gemsData.crystalType == CrystalType.Crystal_removead)        // 광고 제거
            {
                BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasPayForRemoveAd = true;
                BlSingleton<GameSaveDataManager>.Instance.FileSave();

                GameObject.Find("Canvas/InfoSideController/RemoveAD").SetActive(false);
            }
            else
            {
                ((UIItemShopLayer)BlSingleton<UILayerController>.Instance.LayerArray[4]).PlayCrystalFlyEffect(m_gemsData.GettingGem);
                if ((int)m_gemsData.crystalType == 0)
                {
                    PlayerPrefs.SetInt("StarterPackBought", 1);
                    m_cellButton.SetButtonImage(false);
                    m_cellButton.UIButton.enabled = false;
                }
            }

            BlSingleton<GameSaveDataManager>.Instance.systemInfo.totalCost += (int)m_gemsData.Price;
            BlSingleton<GameSaveDataManager>.Instance.FileSave();

            int totalCost = BlSingleton<GameSaveDataManager>.Instance.systemInfo.totalCost;

            Together.TGPayingUser tGPayingUser = Together.TGPayingUser.TGNonPayingUser;
            if (totalCost > 0 && totalCost <= 18)
            {
                tGPayingUser = Together.TGPayingUser.TGSmallPaymentUser;
            }
            else if (totalCost > 18)
            {
                tGPayingUser = Together.TGPayingUser.TGMediumPaymentUser;
            }

            Together.TGSDK.TagPayingUser(tGPayingUser, "CNY", m_gemsData.Price, totalCost);
        }
    }

    /// <summary> 셀 태그 확인 </summary>
    private void CheckCellTag()
    {
        PriceDataTableRecord record = m_gemsData.GemDataRecord;
        m_cellSaleTag.gameObject.SetActive(record.eventValid);
        switch (record.tagIdentifier)
        {
            case 0:
            case 1:
                m_cellInfoTag.gameObject.SetActive(false);
                break;
            default:
                m_cellInfoTag.gameObject.SetActive(true);
                m_cellInfoTag.SetImage(record.tagIdentifier - 1);
                break;
        }
    }

    /// <summary> 셀 명칭 텍스트 갱신 함수 </summary>
    private void RefreshCellNameText()
    {
        float   strikeLenth = m_strikeLine.length;
        string  cellNameTextSring;

        if (m_gemsData.GemDataRecord.eventValid)                                                                // 이벤트가 진행중이라면
        {
            cellNameTextSring = m_gemsData.GemDataRecord.crystalAmountFinal.ToString();                         // 데이터를 재정의하고
            m_cellNameText.text = cellNameTextSring;                                                             // 새로 넣어줌(스트라이크 라인의 길이를 정하기 위해)
            strikeLenth = m_cellNameText.preferredWidth;                                                         // 길이 결정
            int     crystalValue = m_gemsData.GemDataRecord.eventCrystalBonusAmount + m_gemsData.GemDataRecord.crystalAmountFinal;
            cellNameTextSring += string.Format(" <color=#FF6503FF>{0:0} {1}</color>", crystalValue, (string)BlSingleton<StringDataTable>.Instance.Get("itm012"));
        }
        else                                                                                                    // 평소
        {
            cellNameTextSring = m_gemsData.GemName;                                                             // 셀 명칭 텍스트를 갱신한다.
            strikeLenth = 0;
        }
        m_cellNameText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, cellNameTextSring);     // 셀 명칭 텍스트 갱신
        m_strikeLine.length = strikeLenth;                                                                      // 취소선 길이
    }

    /// <summary> 셀 설명 텍스트 갱신 함수 </summary>
    private void RefreshCellExplainText()
    {
        string cellExplainString;
        if (m_gemsData.GemDataRecord.eventValid)                                                                // 이벤트 모드가 ON이면
        {
            string plus = string.Format("{0} <color=#FF6503FF>+ {1}</color>", m_gemsData.GemDataRecord.crystalBonusRate, m_gemsData.GemDataRecord.eventRate);
            plus = string.Format(BlSingleton<StringDataTable>.Instance.Get("itm014"), plus);
            cellExplainString = string.Format("{0}\n{1}", plus, (string)BlSingleton<StringDataTable>.Instance.Get("iapItem" + ((int)(m_gemsData.crystalType + 1))));    // 기본 추가 수량 (*imtShopItem에서 [ShopName (8001~800X)]
        }
        else
        {
            cellExplainString = m_gemsData.GemExplain;
        }
        m_cellExplainText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_B, cellExplainString);
    }

    /// <summary> 크리스탈 버튼 갱신 함수 </summary>
    private void RefrshGemPriceText()
    {
        var priceString = m_gemsData.PriceWithMarketCode;                                                     // 아이템 가격
        int start = priceString.IndexOf("$");
        if (start > 0)
        {
            priceString = priceString.Remove(0, start);
        }
        m_cellButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Small_A, priceString);            // 아이템 가격 텍스트 갱신
    }
}
