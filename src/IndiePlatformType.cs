/// <summary>
/// 데이터 상점 (GarleVex) 이 붙은 안드로이드 마켓. GarleVex.shopID 와 같은 값이다: TaptapAOS 는 크리스탈 가격 그대로,
/// NetmarbleAOS 는 크리스탈 가격의 250 배를 데이터로 받는다.
/// </summary>
public enum IndiePlatformType
{
	TaptapAOS = 0,
	NetmarbleAOS = 1,
}
