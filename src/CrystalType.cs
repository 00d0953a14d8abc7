/// <summary>
/// Crystal product identifiers, numbered from 0 in declared order.
/// </summary>
public enum CrystalType
{
	Crystal_1,
	Crystal_6,
	Crystal_18,
	Crystal_30,
	Crystal_98,
	Crystal_328,
	Crystal_648,
	Crystal_month,
	Crystal_removead,
}
