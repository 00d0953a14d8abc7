using System;

using UnityEngine;


//
public interface EffectCapsuleActionWatchParticleSystemPlayStateEventHandler
{
	void EffectCapsuleActionWatchParticleSystemPlayStateEventHandler_StateChanged(EffectCapsule sender, GameObject rootGameObjectOfParticleSystem, ParticleSystem target);
}


/// <summary>
/// Copying this struct copies the references to the user and the handler. Both copies point to the
/// same objects.
/// </summary>
public struct EffectCapsuleUser
{
	public MonoBehaviour user;
	public EffectCapsuleEventData.EventHandler receiverEventHandler;
}
