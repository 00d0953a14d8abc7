/*
 * Shows an optional-update popup. The update button opens the store page and quits. The skip
 * button marks the given UpdateChecker done, so a coroutine waiting in CheckUpdateVersion can end.
 */
using UnityEngine;

public class UpdateRecommandPopup {

	public UpdateChecker m_updateCheckClass;
	public UpdateRecommandPopup() { }

	public void CreatePopup(UpdateChecker updateChecker) {
		string str2 = BlSingleton<StringDataTable>.Instance.Get("upd002");
		string str1 = string.Format(str2, 0);

		string str3 = BlSingleton<StringDataTable>.Instance.Get("upd004");
		string store = "Google";
		string str4 = string.Format(str3, store);

		UIPopupManager.CreateTwoButtonPopup(
			BlSingleton<StringDataTable>.Instance.Get("upd001"),
			str1 + "\n\n" + str4,
			BlSingleton<StringDataTable>.Instance.Get("upd007"), BlSingleton<StringDataTable>.Instance.Get("upd005"),
			OnCancelButtonClicked, OnUpdateButtonClicked);

		// Stored after the popup is created; with a null checker, skip does nothing.
		m_updateCheckClass = updateChecker;
	}

	public void OnUpdateButtonClicked() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");

		// 추천 패치는 누르면 자동으로 종료 되도록 처리.
		Application.Quit();
	}

	public void OnCancelButtonClicked() {
		// 건너뛰기를 눌렀을 때 진행중인 업데이트 체크를 중단시킨다.
		if (m_updateCheckClass != null) {
			m_updateCheckClass.SetUpdateDone();
		}
	}
}
