/*
 * Plays a hero level-up flash: it shows the hero's picture and runs a one-shot glow, which stays
 * hidden from Start until played.
 */
using UnityEngine;

public class UIHeroLevelUpEffect : MonoBehaviour
{
	[SerializeField]
	private UIImageList m_heroImageList;

	[SerializeField]
	private UIGlowEffectOnce m_glowEffect;

	void Start ()
	{
		m_glowEffect.gameObject.SetActive(false);
	}

	public void PlayLevelUpEffect(HeroScriptData.Identifier heroType, float animationTime)
	{
		// The image index is the hero id minus one.
		m_heroImageList.SetImage((int)heroType - 1, false);
		m_glowEffect.gameObject.SetActive(true);
		m_glowEffect.StartAnimation(animationTime);
	}

	public void StopEffect()
	{
		m_glowEffect.StopAnimation();
	}
}
