/// <summary>
/// Statistics contract with its own stream methods; ReadFrom here returns nothing.
/// </summary>
public interface StatisticsDataInterface
{
	void Initialize();
	void AwakenInitialize();
	
	void WriteTo(BlMemoryStream destination);
	void ReadFrom(BlMemoryStream source);
}
