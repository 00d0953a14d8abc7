using UnityEngine.SceneManagement;

/// <summary>
/// 설정 창의 언어 페이지. 언어 버튼은 StringDataTable.LanguageType 값을 넘긴다.
/// </summary>
public class UILanguageContext : UISettingInterface
{
    public void OnLanguageButtonClicked(int languageType)
    {
        if (!buttonInteractable) return;

        string languageName = BlSingleton<StringDataTable>.Instance.GetLanguageName((StringDataTable.LanguageType)languageType);
        if (languageName == BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language)
            return;

        buttonInteractable = false;
        BlSingleton<GameSaveDataManager>.Instance.gnb_setting.SetLanguage(languageName);
        BlSingleton<GameSaveDataManager>.Instance.FileSave();
        BlSingleton<StatisticsDataManager>.Instance.FileSave();

        // SceneAwaken 의 SceneDataAsync 가 문자열과 가이드 테이블을 새 언어로 다시 읽고 ScenePlay 를 다시 열어 모든 글자를 새로 쓴다
        // (UICheatDataReset 처럼 씬을 떠나기 전에 풀을 비운다).
        TZSceneHelper.Scene().ReleaseMemoryForSceneReLoad();
        BlSingleton<UINotificationManager>.Instance.ResetAllObject();
        SceneManager.LoadScene("SceneAwaken");
    }
}
