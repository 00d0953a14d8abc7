/*
 * Shows a mandatory-update popup built from string-table texts, where either button closes the
 * app; the update button first opens the store page.
 */
using UnityEngine;

public class UpdateForcePopup {

	public UpdateForcePopup() { }

	public void CreatePopup() {
		string str2 = BlSingleton<StringDataTable>.Instance.Get("upd002");
		// upd002 is formatted with 0 and joined, after a blank line, to upd003 formatted with the
		// store name.
		string str1 = string.Format(str2, 0);

		string str3 = BlSingleton<StringDataTable>.Instance.Get("upd003");
		string store = "Google";
		string str4 = string.Format(str3, store);

		UIPopupManager.CreateTwoButtonPopup(
			BlSingleton<StringDataTable>.Instance.Get("upd001"),
			str1 + "\n\n" + str4,
			BlSingleton<StringDataTable>.Instance.Get("upd006"), BlSingleton<StringDataTable>.Instance.Get("upd005"),
			OnCancelButtonClicked, OnUpdateButtonClicked);
	}

	public void OnUpdateButtonClicked() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
		// 종료 패치에서는 패치의 링크를 연 후에 자동으로 종료하도록 처리.
		Application.Quit();
	}

	public void OnCancelButtonClicked() {
		// 종료 패치의 경우에는 누르면 자동으로 종료되도록 처리.
		Application.Quit();
	}
}
