/// <summary>
/// One crystal package on one market: store product id, prices, crystals and event/tag display data.
/// </summary>
public class PriceDataTableRecord
{
    public int identifier { get; private set; }
    public Market market { get; private set; }
    public string id { get; private set; }              // store specific product id
    public float price { get; private set; }            // yuan
    public float usd { get; private set; }
    public int crystalAmountFinal { get; private set; }
    public float crystalBonusRate { get; private set; } // bonus percent shown in the explanation
    public int order { get; private set; }              // one-based list position
    public bool eventValid { get; private set; }
    public int tagIdentifier { get; private set; }      // 0, 1 none; 2 popular; 3 best value
    public int eventCrystalBonusAmount { get; private set; }
    public float eventRate { get; private set; }

    public PriceDataTableRecord(int _identifier, Market _market, string _id, float _price, float _usd,
            int _crystalAmountFinal, float _crystalBonusRate, int _order, bool _eventValid,
            int _tagIdentifier, int _eventCrystalBonusAmount, float _eventRate)
    {
        this.identifier = _identifier;
        this.market = _market;
        this.id = _id;
        this.price = _price;
        this.usd = _usd;
        this.crystalAmountFinal = _crystalAmountFinal;
        this.crystalBonusRate = _crystalBonusRate;
        this.order = _order;
        this.eventValid = _eventValid;
        this.tagIdentifier = _tagIdentifier;
        this.eventCrystalBonusAmount = _eventCrystalBonusAmount;
        this.eventRate = _eventRate;
    }
}
