/*
 * List of zombies that keeps a running health sum up to date through each zombie's events.
 * AddZombie subscribes and adds current health, HealthChanged adds its negative delta, and
 * ReleaseMe removes the zombie. Zombies must be added through AddZombie rather than Add, or their
 * damage and release are missed.
 */
using System.Collections.Generic;

public class ZombieControllerList : List<ZombieController>
{
	public int maxCount { get; set; }

	public double healthTotal { get; private set; }

	public double healthCurrent { get; private set; }

	public void AddZombie(ZombieController zombieController)
	{
		// Subscribing is required before the zombie can take damage or die, because both raise
		// Delegator events.
		zombieController.Delegator += ZombieControllerEventHandler;
		healthCurrent += zombieController.health;
		Add(zombieController);
	}

	public void ZombieControllerEventHandler(ZombieController sender, ZombieController.Event zombieControllerEvent, object data)
	{
		switch (zombieControllerEvent)
		{
		case ZombieController.Event.HealthChanged:
			healthCurrent += (double)data;
			break;
		case ZombieController.Event.ReleaseMe:
			Remove(sender);
			break;
		}
	}
}
