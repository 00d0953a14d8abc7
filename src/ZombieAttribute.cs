/// <summary>
/// 좀비 한 마리의 능력치: 종류, 그래픽, 이동 속도, 체력, 처치 보상 (값 + 지수).
/// 웨이브 매니저가 웨이브를 준비할 때 만들어 생성되는 좀비에 넘긴다.
/// </summary>
public class ZombieAttribute
{
	public enum ZombieType
	{
		Normal = 0,
		Boss,
		MiddleBoss,
	}

	#region Members
	public ZombieType zombieType;

	public int zombieGraphicIdentifier;

	public ZombieDataTableGraphicRecord grapihcRecord;

	public float moveSpeed;

	public float scale = 1f;

	public double health;

	public double rewardEnzymeValue;

	public int rewardEnzymeExponent;
	#endregion

	#region Functions
	// 이 좀비의 처음 체력 (체력바와 넉백 구간의 기준)
	public double TotalHealth()
	{
		return health;
	}
	#endregion
}
