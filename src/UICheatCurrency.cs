/*
 * UICheatCurrency.cs
 * UICheatCurrency 컴포넌트는 Cheat Currency 보상 OBJ입니다.
 * */

using UnityEngine;
using UnityEngine.UI;

/** 
*@Class UICheatCurrency
*@Brief 재화 Cheat기능을 제공하는 UICheat Class
* 
*@Properties
*    Text   exponentText               지급할 지수 Text
* 
*@NonModifyProperties
*    int    exponent                   지급할 지수 값
* 
*@Functions
*    void   OnIncreaseExponentCount    보상으로 지급할 지수를 증가시키는 이벤트 처리함수
*    void   OnDecreaseExponentCount    보상으로 지급할 지수를 감소시키는 이벤트 처리함수
*    void   OnGetCurrency              심어진 지수만큼 재화들(기어, 효소)을 지급하는 이벤트 처리함수
*/
public class UICheatCurrency : MonoBehaviour
{
    #region serializedfield variable
    public Text exponentText;
    #endregion

    #region normal variabke
    private int exponent = 3;
    #endregion

    #region button event handle
    /// <summary>
    /// OnIncreaseExponentCount 버튼 이벤트 처리 함수
    /// </summary>
    public void OnIncreaseExponentCount()
    {
        // Steps by 3 within 3..201 and wraps around. For example, 201 + 3 gives 3.
        exponent += 3;
        if (exponent > 201)
            exponent = 3;
        // The label shows the exponent mark from ExpMarkDataTable, so each exponent in 3..201
        // needs an entry there.
        exponentText.text = BlSingleton<ExpMarkDataTable>.Instance.Get(exponent).markString;
    }

    /// <summary>
    /// OnDecreaseExponentCount 버튼 이벤트 처리 함수
    /// </summary>
    public void OnDecreaseExponentCount()
    {
        // Steps down by 3 and wraps the other way. For example, 3 - 3 gives 201.
        exponent -= 3;
        if (exponent < 3)
            exponent = 201;
        exponentText.text = BlSingleton<ExpMarkDataTable>.Instance.Get(exponent).markString;
    }

     /// <summary>
    /// OnGetCurrency 버튼 이벤트 처리 함수
    /// </summary>
    public void OnGetCurrency()
    {
        // For example, exponent 6 gives 1,000,000. The largest, 10^201, is still within double
        // range.
        double value = System.Math.Pow(10, exponent);
        // 높은 단계를 이미 플레이했다가 지급받는경우 Currency값은 큰 값을 갖고있으므로 낮은 단계의 보상량을 Add시키면 효과가 없음
        // 따라서 Add 대신 사용
        BlSingleton<GameSaveDataManager>.Instance.resource.enzyme = value;
        // Gold and enzyme each receive the same amount.
        BlSingleton<GameSaveDataManager>.Instance.resource.gold = value;
    }
    #endregion
}
