using UnityEngine;

/// <summary>
/// 광고 제거 상품 안내. 전면 광고가 끝나면 옆 알림 목록에 "RemoveAD" 버튼 (Resources "RemoveAD") 을 하나 올린다.
/// 이미 광고 제거를 샀거나 버튼이 있으면 아무것도 하지 않는다. 구매하면 UIGemsCellData 가 그 버튼을 끈다.
/// </summary>
public class UISideInfoRemoveAd : MonoBehaviour
{
	#region Members
	private GameObject m_removeAdButton;
	#endregion

	#region Functions
	public void CreateUIRemoveAD()
	{
		if (BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasPayForRemoveAd) return;
		if (m_removeAdButton != null) return;

		GameObject prefab = Resources.Load("RemoveAD") as GameObject;
		if (prefab == null) return;

		m_removeAdButton = GameObject.Instantiate(prefab);
		m_removeAdButton.name = "RemoveAD";
		BlSingleton<InfoSideController>.Instance.Add(m_removeAdButton);
	}
	#endregion
}
