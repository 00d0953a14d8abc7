using UnityEngine;

/// <summary>
/// 광고를 보는 동안 화면을 덮는 로딩 표시. 씬의 오브젝트에 붙어 Awake 에서 자신을 등록하고 숨는다.
/// 보이는 동안은 뒤로 가기 버튼이 무시된다 (GMBController).
/// </summary>
public class UIInGameLoadingController : MonoBehaviour
{
	#region Members
	public static GameObject ingameLoadingObject { get; private set; }
	#endregion

	#region Unity Messages
	private void Awake()
	{
		ingameLoadingObject = gameObject;
		gameObject.SetActive(false);
	}
	#endregion

	#region Functions
	public static void Show()
	{
		if (ingameLoadingObject == null) return;

		ingameLoadingObject.SetActive(true);
		ingameLoadingObject.transform.SetAsLastSibling();
	}

	public static void Hide()
	{
		if (ingameLoadingObject == null) return;

		ingameLoadingObject.SetActive(false);
	}
	#endregion
}
