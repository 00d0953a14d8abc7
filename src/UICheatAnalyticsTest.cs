/*
 * UICheatAnalyticsTest.cs
 * UICheatAnalyticsTest 컴포넌트는 Analytics 동작 확인하기 위한 Cheat OBJ입니다.
 * */

using UnityEngine;
using UnityEngine.UI;

/** 
*@Class UICheatAnalyticsTest
*@Brief AnalyticsTest를 제공하는 UICheat Class
* 
*@Properties
*    Text   testValueText               테스트할 Analytics 이벤트 값
* 
*@NonModifyProperties
*    int     testValue                  테스트할 Analytics 이벤트 값
*/
public class UICheatAnalyticsTest : MonoBehaviour
{
    /// <summary>
    /// Label meant to show testValue.
    /// </summary>
    public Text testValueText;

    /// <summary>
    /// Test event value. It starts at 1.
    /// </summary>
    private int testValue = 1;

    #region MonoBehaviour function
    private void Start()
    {
	}
    #endregion

    #region button event handle
    /// <summary>
    /// Button handler bound from the UI. It has no body, so pressing it has no effect.
    /// </summary>
    public void OnSendEvent()
    {
    }

    public void OnSetDimension1()
    {
    }

    public void OnSetDimension2()
    {
    }

    public void OnAddValue()
    {
    }

    public void OnSubValue()
    {
    }
    #endregion
}
