/// <summary>
/// One item shop entry on one market: its list position and crystal price. identifier is ItemShopType + 1.
/// </summary>
public class ItemPriceData
{
    public int identifier { get; private set; }
    public Market market { get; private set; }
    public int order { get; private set; }          // one-based list position
    public int crystalPrice { get; private set; }

    public ItemPriceData(int _identifier, Market _market, int _order, int _crystalPrice)
    {
        this.identifier = _identifier;
        this.market = _market;
        this.order = _order;
        this.crystalPrice = _crystalPrice;
    }
}
