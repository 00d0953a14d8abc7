using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 드론 매니저
/// 전투 중 droneInterval 초마다 droneProbability % 확률로 선물 상자를 든 드론(Play)을 띄우고, 아이템/좋아요/딥링크 선물 드론과
/// 일일 챌린지 드론을 띄운다. 드론은 메모리 풀에서 꺼내 OnStart 로 준비하고, 매 프레임 OnUpdate 를 대신 불러 주며, Finished 가 되면 풀로 돌려보낸다.
/// 다음 드론까지 흐른 시간과 광고 드론이 나오지 않는 남은 시간은 세이브 (GameSaveDataDrone) 에 둔다.
/// </summary>
public class DroneManager : MonoBehaviour
{
	#region Constants
	private const string DronePrefabName = "Drone.prefab";
	private const string DustPrefabName = "DroneDust.prefab";
	private const string DronePoolName = "Drone";
	private const string DustPoolName = "DroneDust";

	// 선물 드론 (아이템, 좋아요, 딥링크) 은 세 대가 보상을 나눠 들고 0.3 초 간격으로 들어온다.
	private const int GiftDroneCount = 3;
	private const float GiftDroneInterval = 0.3f;

	// 챌린지: 드론 다섯 대를 20 초 안에 모두 누른다. 챌린지 드론은 6 구간 (18 초) 을 날고 나간다.
	private const int ChallengeDroneCount = 5;
	private const float ChallengeTime = 20f;
	#endregion

	#region Members
	public int challengeCounter = 0;

	private readonly List<DroneController> m_droneList = new List<DroneController>();
	private DroneController m_playDrone = null;
	private bool m_updateValid = true;
	private bool m_isChallenging = false;
	private double m_challengeLeftTime = 0;
	#endregion

	#region Properties
	public static DroneManager Instance
	{
		get { return BlSingletonMonoBehaviourObject<DroneManager>.Instance; }
	}

	public bool IsChallenging
	{
		get { return m_isChallenging; }
	}

	public double ChallengeLeftTime
	{
		get { return m_challengeLeftTime; }
	}

	private GameSaveDataDrone SaveData
	{
		get { return BlSingleton<GameSaveDataManager>.Instance.drone; }
	}
	#endregion

	#region Unity Messages
	private void Update()
	{
		// 챌린지 시간은 팝업과 관계없이 흐른다 (UIDailyEvent 의 타이머와 같다).
		Challenge_Update(Time.deltaTime);

		ScenePlayManager scene = TZSceneHelper.Scene();
		if (scene == null) return;

		bool updateValid = UpdateValid();
		if (updateValid != m_updateValid)
		{
			m_updateValid = updateValid;
			Drones_UpdateValid(updateValid);
		}
		if (!updateValid) return;

		AdDroneNotAppearTime_Update(Time.deltaTime);
		PlayDrone_Update(scene, Time.deltaTime);
		Drones_Update();
	}
	#endregion

	#region Functions
	// 전투 씬이 시작할 때 부른다. 이전 씬의 드론은 씬과 함께 사라졌으므로 목록을 비우고 풀을 다시 만든다.
	public void WakeUp()
	{
		m_droneList.Clear();
		m_playDrone = null;
		m_updateValid = UpdateValid();
		Pool_Initialize();
	}

	// 떠 있는 드론을 모두 풀로 돌려보낸다 (씬 전환, 각성 전).
	public void ReleaseAllDrones()
	{
		m_droneList.RemoveAll(x => x == null);
		DroneController[] droneArray = m_droneList.ToArray();
		for (int i = 0; i < droneArray.Length; ++i)
		{
			droneArray[i].ReturnMemory();
		}
		m_droneList.Clear();
		m_playDrone = null;
	}

	// 플레이 드론이 선물을 주었거나 시간 안에 눌리지 않았을 때 부른다. 다음 드론 타이머를 처음부터 다시 센다.
	public void ResetDroneAppearTime()
	{
		SaveData.droneAppearTime = 0;
		m_playDrone = null;
	}

	// 광고 드론 팝업을 거절했거나 보상을 받았을 때 부른다. true 면 PlayDroneAdInterval 초 동안 광고 드론이 나오지 않는다.
	public void ResetAdDroneNotAppearTime(bool notAppear)
	{
		SaveData.adDroneNotAppearTime = notAppear ? BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.PlayDroneAdInterval).value : 0;
		if (notAppear)
		{
			// 처음 한 번 보장되는 광고 드론 보상은 이것으로 끝난다.
			SaveData.initialAdRewardReceived = true;
		}
	}

	public void RequestItemDrones(DroneController.Present present, float amount, int exponent)
	{
		GiftDrones_Appear(DroneController.Source.Item, present, amount, exponent);
	}

	public void RequestLikeRewardDrones(DroneController.Present present, int amount)
	{
		GiftDrones_Appear(DroneController.Source.LikeReward, present, amount, 0);
	}

	public void RequestDeeplinkGiftDrones(DroneController.Present present, float amount, int exponent)
	{
		GiftDrones_Appear(DroneController.Source.DeeplinkGift, present, amount, exponent);
	}

	// 일일 챌린지: 챌린지 드론을 띄우고 시간을 잰다. 드론을 모두 누르거나 시간이 다 되면 IsChallenging 이 false 가 된다.
	public void BeginChallenge()
	{
		challengeCounter = 0;
		m_challengeLeftTime = ChallengeTime;
		m_isChallenging = true;

		BlRect2D screenRect = BlScreenCoordinate2D.RectWorldCoordinate();
		for (int i = 0; i < ChallengeDroneCount; ++i)
		{
			Vector3 appearPosition = BlVector2Helper.Create(Random.Range(screenRect.Left(), screenRect.Right()), screenRect.Top() + 1f);
			DroneController drone = Drone_Request();
			// 챌린지 드론은 선물이 없다 (Max). 보상은 UIDailyEvent 가 걸린 시간으로 준다.
			drone.Appear(DroneController.Source.Challenge, appearPosition, appearPosition, 0f, DroneController.Present.Max);
		}
	}

	public GameObject DustRequest()
	{
		Pool_Initialize();
		return BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(DustPoolName);
	}

	public void DustReturn(GameObject dustObject)
	{
		dustObject.transform.SetParent(null);
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(dustObject);
	}

	// DroneController.ReturnMemory 가 부른다.
	public void DroneReturn(GameObject droneObject)
	{
		DroneController drone = droneObject.GetComponent<DroneController>();
		m_droneList.Remove(drone);
		if (m_playDrone == drone) m_playDrone = null;
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Return(droneObject);
	}
	#endregion

	#region Play Drone
	// 떠 있는 플레이 드론이 없을 때만 시간이 흐른다. droneInterval 마다 한 번 확률을 굴린다.
	// 처음 한 번 주는 광고 드론 보상을 아직 받지 않았고 광고 보상이 열려 있으면 확률과 관계없이 광고 드론이 나온다.
	private void PlayDrone_Update(ScenePlayManager scene, float deltaTime)
	{
		if (m_playDrone != null) return;

		SaveData.droneAppearTime += deltaTime;
		if (SaveData.droneAppearTime < scene.droneInterval) return;
		SaveData.droneAppearTime = 0;

		DroneDataTableRecord record = null;
		if (!SaveData.initialAdRewardReceived)
		{
			record = BlSingleton<DroneDataTable>.Instance.GetRandomWithOnlyAvailableAd();
		}
		if (record == null)
		{
			if (Random.Range(0, 100) >= scene.droneProbability) return;
			record = PlayDrone_SelectRecord();
		}

		PlayDrone_Appear((DroneController.Present)record.present);
	}

	// 광고 드론이 쉬는 동안에는 광고 보상이 아닌 것을 다시 뽑는다.
	private DroneDataTableRecord PlayDrone_SelectRecord()
	{
		List<int> adPresentList = DroneController.PresentListWithAd();
		for (int i = 0; i < 10; ++i)
		{
			DroneDataTableRecord record = BlSingleton<DroneDataTable>.Instance.GetRandom();
			if (SaveData.adDroneNotAppearTime <= 0 || !adPresentList.Contains(record.present)) return record;
		}
		return BlSingleton<DroneDataTable>.Instance.GetByPresent(DroneController.Present.Enzyme.ToInt());
	}

	// 드론은 화면 왼쪽 밖에서 들어와 PlayDroneLifeTime 초 동안 돌아다닌다.
	// 효과 선물도 영웅 스킬이 이미 쓰이는 중이면 에너지로 바뀌므로 에너지 양을 함께 넘긴다.
	private void PlayDrone_Appear(DroneController.Present present)
	{
		double amount;
		switch (present)
		{
		case DroneController.Present.Gold:
			amount = CurrentGoldPerTap() * SystemValue(SystemDataTableRecord.Type.PlayDroneRewardGoldMultiplier);
			break;
		case DroneController.Present.EnzymeWithAd:
			amount = CurrentWaveEnzyme() * SystemValue(SystemDataTableRecord.Type.PlayDroneRewardEnzymeWithAdMultiplier);
			break;
		case DroneController.Present.GoldWithAd:
			amount = CurrentGoldPerTap() * SystemValue(SystemDataTableRecord.Type.PlayDroneRewardGoldWithAdMultiplier);
			break;
		case DroneController.Present.CrystalWidthAd:
			amount = SystemValue(SystemDataTableRecord.Type.PlayDroneRewardCrystalWithAdAmount);
			break;
		default:
			amount = CurrentWaveEnzyme() * SystemValue(SystemDataTableRecord.Type.PlayDroneRewardEnzymeMultiplier);
			break;
		}

		double number;
		int exponent;
		CurrencyHelper.GetTotalCurrencyToExponential(amount, out number, out exponent);

		BlRect2D screenRect = BlScreenCoordinate2D.RectWorldCoordinate();
		Vector3 appearPosition = BlVector2Helper.Create(screenRect.Left() - 1f, Random.Range(screenRect.Bottom() * 0.2f, screenRect.Top() * 0.6f));
		float lifeTime = (float)SystemValue(SystemDataTableRecord.Type.PlayDroneLifeTime);

		Debug.Log("drone appears: " + present);
		m_playDrone = Drone_Request();
		m_playDrone.Appear(DroneController.Source.Play, appearPosition, appearPosition, lifeTime, present, (float)number, exponent);
	}

	private void AdDroneNotAppearTime_Update(float deltaTime)
	{
		if (SaveData.adDroneNotAppearTime <= 0) return;
		SaveData.adDroneNotAppearTime = System.Math.Max(0, SaveData.adDroneNotAppearTime - deltaTime);
	}
	#endregion

	#region Gift Drone
	// 선물은 드론 세 대가 나눠 든다. 크리스탈은 정수로 나누고 나머지는 마지막 드론이 든다.
	// 드론은 화면 위에서 내려와 멈춘 뒤 상자를 떨어뜨린다.
	private void GiftDrones_Appear(DroneController.Source source, DroneController.Present present, float amount, int exponent)
	{
		int droneCount = GiftDroneCount;
		if (present == DroneController.Present.Crystal)
		{
			droneCount = Mathf.Clamp((int)amount, 1, GiftDroneCount);
		}

		BlRect2D screenRect = BlScreenCoordinate2D.RectWorldCoordinate();
		float width = screenRect.Right() - screenRect.Left();
		for (int i = 0; i < droneCount; ++i)
		{
			float share;
			if (present == DroneController.Present.Crystal)
			{
				int total = (int)amount;
				share = total / droneCount;
				if (i == droneCount - 1) share += total % droneCount;
			}
			else
			{
				share = amount / droneCount;
			}

			Vector3 targetPosition = BlVector2Helper.Create(screenRect.Left() + width * (i + 1) / (droneCount + 1), screenRect.Top() * 0.3f);
			Vector3 appearPosition = BlVector2Helper.Create(targetPosition.x, screenRect.Top() + 1.5f);
			DroneController drone = Drone_Request();
			drone.Appear(source, appearPosition, targetPosition, i * GiftDroneInterval, present, share, exponent);
		}
	}
	#endregion

	#region Challenge
	private void Challenge_Update(float deltaTime)
	{
		if (!m_isChallenging) return;

		m_challengeLeftTime -= deltaTime;
		if (challengeCounter >= ChallengeDroneCount)
		{
			m_isChallenging = false;
		}
		else if (m_challengeLeftTime <= 0)
		{
			m_challengeLeftTime = 0;
			m_isChallenging = false;

			// 시간이 다 되면 아직 날고 있는 챌린지 드론은 화면 밖으로 나간다.
			m_droneList.RemoveAll(x => x == null);
			for (int i = 0; i < m_droneList.Count; ++i)
			{
				if (m_droneList[i].source == DroneController.Source.Challenge && m_droneList[i].state == DroneController.State.AppearWithBezierCurve)
				{
					m_droneList[i].Disappear();
				}
			}
		}
	}
	#endregion

	#region Drones
	private void Drones_Update()
	{
		m_droneList.RemoveAll(x => x == null);
		DroneController[] droneArray = m_droneList.ToArray();
		for (int i = 0; i < droneArray.Length; ++i)
		{
			if (droneArray[i].state == DroneController.State.Finished)
			{
				droneArray[i].ReturnMemory();
			}
			else
			{
				droneArray[i].OnUpdate();
			}
		}
	}

	private void Drones_UpdateValid(bool valid)
	{
		m_droneList.RemoveAll(x => x == null);
		for (int i = 0; i < m_droneList.Count; ++i)
		{
			if (valid) m_droneList[i].OnUpdateResume();
			else m_droneList[i].OnUpdatePause();
		}
	}

	private DroneController Drone_Request()
	{
		Pool_Initialize();
		GameObject droneObject = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(DronePoolName);
		DroneController drone = droneObject.GetComponent<DroneController>();
		drone.OnStart();
		m_droneList.Add(drone);
		return drone;
	}

	// 원본은 씬에 딸린 오브젝트로 만든다. 씬이 바뀌면 원본과 클론이 함께 사라지고 다음 WakeUp 에서 다시 만든다.
	private void Pool_Initialize()
	{
		Pool_Add(DronePrefabName, DronePoolName);
		Pool_Add(DustPrefabName, DustPoolName);
	}

	private void Pool_Add(string prefabName, string poolName)
	{
		if (BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(poolName)) return;

		GameObject originalObject = GameObject.Instantiate(BlResourcesLoader.Instance.Load(prefabName) as GameObject);
		originalObject.SetActive(false);
		BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(originalObject, poolName);
	}
	#endregion

	#region Helpers
	private static bool UpdateValid()
	{
		if (BlSystemInfo.Paused()) return false;
		return !BlMonoBehaviourObjectManager.Valid() || BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid();
	}

	private static double SystemValue(SystemDataTableRecord.Type type)
	{
		return BlSingleton<SystemDataTable>.Instance.Get(type).value;
	}

	// 지금 티어와 웨이브의 에너지 양
	private static double CurrentWaveEnzyme()
	{
		return BlSingleton<ZombieDataTableStage>.Instance.TotalEnzymeReward((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier, (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave);
	}

	// 지금 탭당 생산되는 골드
	private static double CurrentGoldPerTap()
	{
		return VelmeTo.BlSingletonNoneObject<UIMineManager>.Instance.generateTotalGoldPerTap;
	}
	#endregion
}
