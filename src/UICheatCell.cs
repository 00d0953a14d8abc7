/// <summary>
/// UICheat 창의 ScrollLayerCell UI
/// </summary>
public class UICheatCell : UIScrollLayerCell
{
}
