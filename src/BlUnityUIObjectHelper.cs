using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI 오브젝트의 입력 처리 도우미.
/// BlockUserInput: 그 오브젝트(와 자식)가 터치를 받아 막을지를 CanvasGroup.blocksRaycasts 로 정한다 (false 면 터치가 뒤로 지나간다).
/// InteractUserInput: 그 오브젝트 아래 모든 Selectable(버튼 등)의 interactable 을 정한다.
/// </summary>
public class BlUnityUIObjectHelper
{
	public static void BlockUserInput(GameObject gameObject, bool blockUserInput)
	{
		CanvasGroup canvasGroup = gameObject.GetComponent<CanvasGroup>();
		if (canvasGroup == null)
		{
			canvasGroup = gameObject.AddComponent<CanvasGroup>();
		}
		canvasGroup.blocksRaycasts = blockUserInput;
	}

	public static void InteractUserInput(GameObject gameObject, bool interactable)
	{
		Selectable[] selectables = gameObject.GetComponentsInChildren<Selectable>(true);
		for (int i = 0; i < selectables.Length; ++i)
		{
			selectables[i].interactable = interactable;
		}
	}
}
