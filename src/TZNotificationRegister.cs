/// <summary>
/// 로컬 노티 등록 정보
/// </summary>
public class TZNotificationRegister
{
	// 기기에 등록하는 노티 ID. 1 ~ 10 은 SystemDataTable 의 LocalNoti1 ~ LocalNoti10 과 같은 번호이다.
	public enum LocalNotiID
	{
		GoldMobs_Goodjob = 1,
		FullPower = 2,
		WhereToStart_Tutorial2 = 3,
		UnLock_NextLevel_NextBoss = 4,
		WhichEnzyme_Tutorial3 = 5,
		FreeGoldMine_Tutorial4 = 6,
		SpendGold_Tutorial5 = 7,
		WhatIsImplant_Tutorial6 = 8,
		WhyCantImplant_Tutorial7 = 9,
		HowToRecieveGem_Tutorial8 = 10,
		GoldMine = 11,
	}
}
