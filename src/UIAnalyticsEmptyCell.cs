/// <summary>
/// 16_UI_Analytics 창의 내부 Cell 갯수 맞추는 용도의 더미 Cell
/// </summary>
public class UIAnalyticsEmptyCell : UIScrollLayerCell
{

}
