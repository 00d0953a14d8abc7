/// <summary>
/// Base for data types that report whether a required currency amount is affordable.
/// </summary>
public abstract class GNBDataInterface
{
	public abstract bool CheckCurrency();

	protected bool CheckCurrency(double requireAmount, double currentAmount)
	{
		bool bEnable = true;
		if (currentAmount < requireAmount)
			bEnable = false;

		return bEnable;
	}
}
