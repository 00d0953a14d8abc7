/*
 * Only exposes a public ParticleSystem field; the class has no behavior of its own.
 */
using UnityEngine;
using DG.Tweening;

public class UI_CoinScript : MonoBehaviour
{
	public ParticleSystem backgroundParticleEffect;
}
