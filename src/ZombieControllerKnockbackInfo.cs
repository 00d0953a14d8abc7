/*
 * One knockback slot: power is applied per second while active, for remainingTime seconds.
 */
using UnityEngine;

public class ZombieControllerKnockbackInfo
{
	public bool active;

	public float power;

	public float remainingTime;
}
