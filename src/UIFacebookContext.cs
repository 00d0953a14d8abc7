/// <summary>
/// 설정 창의 Facebook 페이지. 통계 창에서 열리고, 닫으면 통계 창으로 돌아간다 (UISettingLayer.OnCloseButtonClickedAtContext).
/// </summary>
public class UIFacebookContext : UISettingInterface
{
}
