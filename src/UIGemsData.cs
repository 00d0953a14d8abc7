/// <summary>
/// Builds display data for one crystal pack. The constructor looks up the pack's PriceDataTable
/// record for Market.Google, using the crystal type plus one as the id, and sets its price, crystal
/// amount, name, sort order and explanation text once. After that, read-only properties return the
/// stored values. Only PriceWithMarketCode is built later, from a fresh lookup of the same record
/// and the saved language setting.
/// </summary>
public class UIGemsData
{
	private int m_gemValue;
	private string m_gemName;
	private string m_gemExplain;
	private PriceDataTableRecord m_gemDataRecord;
	private CrystalType m_crystalType;
	private int m_order;
	/// <summary>
	/// Placeholder value; the constructor overwrites it with the record's price.
	/// </summary>
	private float m_price = 999.99f;
	private string m_priceWithMarketCode = string.Empty;

	public UIGemsData(CrystalType type, int order = -1)
	{
		this.m_crystalType = type;
		Market type2 = Market.Google;
		// Table ids are the enum value plus one, so a type whose value is 0 reads record 1.
		PriceDataTableRecord priceDataTableRecord = BlSingleton<PriceDataTable>.Instance.Get(type2, (int)(type + 1));
		this.m_gemDataRecord = priceDataTableRecord;
		this.m_price = priceDataTableRecord.price;
		this.m_gemValue = priceDataTableRecord.crystalAmountFinal;
		if (type == CrystalType.Crystal_month)
		{
			this.m_gemName = BlSingleton<StringDataTable>.Instance.Get("iapItem8");
		}
		else if (type == CrystalType.Crystal_removead)
		{
			this.m_gemName = BlSingleton<StringDataTable>.Instance.Get("iapItem9");
		}
		else
		{
			this.m_gemName = string.Format("{0} {1}", this.m_gemValue, BlSingleton<StringDataTable>.Instance.Get("itm012"));
		}
		// -1 means the caller gave no order. In that case the record's order minus one is used, so
		// a record order of 3 becomes 2.
		if (order != -1)
		{
			this.m_order = order;
		}
		else
		{
			this.m_order = priceDataTableRecord.order - 1;
		}
		string text = string.Empty;
		if (type == CrystalType.Crystal_month)
		{
			text = BlSingleton<StringDataTable>.Instance.Get("monthCardBonus") + "\n";
		}
		else if (type == CrystalType.Crystal_removead)
		{
			text = BlSingleton<StringDataTable>.Instance.Get("removeAdVip") + "\n";
		}
		else if (priceDataTableRecord.crystalBonusRate > 0f)
		{
			text = string.Format(BlSingleton<StringDataTable>.Instance.Get("itm014"), priceDataTableRecord.crystalBonusRate) + "\n";
		}
		string id = "iapItem" + ((int)(this.m_crystalType + 1)).ToString();
		this.m_gemExplain = string.Format("{0}", text, BlSingleton<StringDataTable>.Instance.Get(id));
	}

	public float Price
	{
		get
		{
			return this.m_price;
		}
	}

	public string PriceWithMarketCode
	{
		get
		{
			// Built on the first read and then kept, so a language change after that read does not
			// change it. Simplified Chinese shows the record's price with a yuan sign; every other
			// language shows its usd field with a dollar sign.
			if (this.m_priceWithMarketCode.Length == 0)
			{
				Market type = Market.Google;
				PriceDataTableRecord priceDataTableRecord = BlSingleton<PriceDataTable>.Instance.Get(type, (int)(this.m_crystalType + 1));
				if (BlSingleton<GameSaveDataManager>.Instance.gnb_setting.language.CompareTo("ChineseSimplified") == 0)
				{
					this.m_priceWithMarketCode = "￥" + priceDataTableRecord.price.ToString();
				}
				else
				{
					this.m_priceWithMarketCode = "$" + priceDataTableRecord.usd.ToString();
				}
			}
			return this.m_priceWithMarketCode;
		}
	}

	public int GettingGem
	{
		get
		{
			return this.m_gemValue;
		}
	}

	public string GemName
	{
		get
		{
			return this.m_gemName;
		}
	}

	public string GemExplain
	{
		get
		{
			return this.m_gemExplain;
		}
	}

	public PriceDataTableRecord GemDataRecord
	{
		get
		{
			return this.m_gemDataRecord;
		}
	}

	public CrystalType crystalType
	{
		get
		{
			return this.m_crystalType;
		}
	}

	public int order
	{
		get
		{
			return this.m_order;
		}
	}
}
