/*
 * Sums overlapping knockbacks for one zombie. Add fills the first inactive slot or grows the list,
 * so slots are reused rather than freed. OnUpdate, called once a frame, ages every active slot and
 * rebuilds currentTotalPower as deltaTime × power summed over them, which ZombieController uses as
 * that frame's upward distance. A total of zero means every slot has expired.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieControllerKnockbackInfoController
{
	private List<ZombieControllerKnockbackInfo> infoList = new List<ZombieControllerKnockbackInfo>();

	public float currentTotalPower
	{
		get;
		private set;
	}

	public ZombieControllerKnockbackInfoController()
	{
		currentTotalPower = 0f;
	}

	private ZombieControllerKnockbackInfo GetInactiveSlot()
	{
		int count = infoList.Count;
		for (int i = 0; i < count; i++)
		{
			if (!infoList[i].active)
			{
				return infoList[i];
			}
		}
		ZombieControllerKnockbackInfo zombieControllerKnockbackInfo = new ZombieControllerKnockbackInfo();
		infoList.Add(zombieControllerKnockbackInfo);
		return zombieControllerKnockbackInfo;
	}

	public void Add(float power, float remainingTime)
	{
		ZombieControllerKnockbackInfo inactiveSlot = GetInactiveSlot();
		inactiveSlot.active = true;
		inactiveSlot.power = power;
		inactiveSlot.remainingTime = remainingTime;
	}

	public void OnUpdate()
	{
		// Rebuilt from scratch each frame, so it is a distance for this frame, not a running
		// total.
		currentTotalPower = 0f;
		int count = infoList.Count;
		for (int i = 0; i < count; i++)
		{
			ZombieControllerKnockbackInfo zombieControllerKnockbackInfo = infoList[i];
			if (zombieControllerKnockbackInfo.active)
			{
				zombieControllerKnockbackInfo.remainingTime -= BlMonoBehaviourObjectManager.deltaTime;
				if (zombieControllerKnockbackInfo.remainingTime <= 0f)
				{
					zombieControllerKnockbackInfo.active = false;
				}
				// A slot that expires this frame still adds its share: power 5 at deltaTime 0.02
				// adds 0.1.
				currentTotalPower += BlMonoBehaviourObjectManager.deltaTime * zombieControllerKnockbackInfo.power;
			}
		}
	}
}
