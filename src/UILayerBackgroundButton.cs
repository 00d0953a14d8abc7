using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Closes whatever layer is open when the background is tapped.
/// </summary>
public class UILayerBackgroundButton : MonoBehaviour {	
	//	UI Layer가 팝업 되어있을 때 해당 UI로 전환하도록 하는 버튼.
	//	GNB버튼은 그대로 사용시 각 버튼별로 스크립트를 지정해줘야 하므로, 손쉬운 버튼 전환을 위해 해당 부분 개발.
	public void CloseOpenedGNBLayer() {
		// extension guide / user action
		if (!BlSingleton<TutorialExtensionGuideEtc>.Instance.UserActionValid(TutorialSubStepUserAction.Type.Etc))
			return;

		// CurrentLayer is null when no layer is open; nothing to close then.
		var layer = BlSingleton<UILayerController>.Instance.CurrentLayer;
		if (layer != null)
			layer.Close();
	}
}
