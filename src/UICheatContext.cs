/// <summary>
/// UICheat 창의 Context 기능 처리
/// </summary>
public class UICheatContext : UISettingInterface
{
}
