using UnityEngine;
using System.Collections;

public class UpdateChecker {

	private bool m_processDone;

	public UpdateChecker() {}

	/// <summary>
	/// The update notice count is zeroed and the done flag is set before the loop, so the wait loop
	/// never yields and the coroutine ends at once.
	/// </summary>
	public IEnumerator CheckUpdateVersion() {

		// 스플래시에서 이미 강제 업데이트 체크를 완료한 상태이므로 이후에 체크할 수 있는 경우는 없다.
		// 더이상 강제 업데이트 패치는 없다고 판단한다.

		// 이제 강제 업데이트는 없다....

		BlSingleton<GameSaveDataManager>.Instance.updating.updateNotiCount = 0;

		// 업데이트 필요하지 않도록 처리.
		m_processDone = true;

		while (m_processDone == false) {
			yield return null;
		}
	}

	public void SetUpdateDone() {
		m_processDone = true;
	}



}
