/// <summary>
/// 트로피 종류. GameSaveDataGNBTrophy 의 15 칸 배열과 트로피 테이블의 순서와 같다.
/// 각 값은 그 트로피가 따라가는 누적 통계이다.
/// </summary>
public enum TrophyType
{
	ZombieKillCumulative,
	BossKillCumulative,
	MaxReachedTier,
	EnzymeAcquireCumulative,
	TappingCumulative,
	CriticalCumulative,
	PenetrationCumulative,
	WeaponLevelUpCumulative,
	SkillLevelUpCumulative,
	GoldGainCumulative,
	LabLevelUpCumulative,
	NPCClickCumulative,
	AwakenCountCumulative,
	BiochipOwnCumulative,
	ImplantLevelUpCumulative,
}
