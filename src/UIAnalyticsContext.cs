/// <summary>
/// 16_UI_Analytics 창 (설정 창의 Statistics 페이지) 의 Context. 기록 Cell 은 자식 UIAnalyticsScrollLayer 가 보일 때마다 새로 고친다.
/// </summary>
public class UIAnalyticsContext : UISettingInterface
{
}
