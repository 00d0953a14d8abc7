using System.Collections;
using UnityEngine;

/// <summary>
/// 어나운스먼트 (공지 / 경고 팝업). 로딩 씬에서 불린다.
/// 본 공지의 저장 (NoticeSaveData) 을 읽어 끝난 지 하루가 지난 공지를 정리한다.
/// 공지와 경고는 공지 서버가 내려주는데, 그 서버는 게임 코드에 없다. 서버 없이 도는 게임은 받은 공지가 없으므로
/// 보여줄 경고 팝업도 없고, 확인 코루틴은 바로 끝난다.
/// </summary>
public class TZAct : BlSingleton<TZAct>
{
	#region Functions
	public void Initialize()
	{
		// 처음 부를 때 NoticeSaveDataManager 가 파일을 읽는다 (없으면 만든다).
		NoticeSaveDataManager noticeSaveDataManager = BlSingleton<NoticeSaveDataManager>.Instance;
		noticeSaveDataManager.noticeData.ArrangeOldNotice();
		noticeSaveDataManager.FileSave();
	}

	// 로딩은 이 코루틴이 끝나기를 기다린다. 받은 공지가 없으니 기다릴 팝업도 없다.
	public IEnumerator WarningPopupCheckCoroutine()
	{
		yield break;
	}
	#endregion
}
