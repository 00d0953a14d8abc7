/// <summary>
/// Pairs a double damage value with a long generation time.
/// </summary>
public struct GameSaveDataBattleSceneDamageItem
{
	public double damage;
	public long generatedTime;
}
