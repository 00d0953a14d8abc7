// TZSoundManager.Play 의 soundType 값. 같은 종류끼리 재생 확률과 최대 개수 제한을 받는다.
public enum EffectSoundEnum
{
	WEAPON = 0,
	BE_HIT = 1,
	SKILL = 2,
	GRUNT = 3,
	SYSTEM = 4,
	HEART_BEAT = 5,
}
