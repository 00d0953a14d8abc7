using UnityEngine;

/// <summary>
/// 16_UI_Analytics 창의 ScrollLayer
/// </summary>
public class UIAnalyticsScrollLayer : UIScrollLayer
{
}
