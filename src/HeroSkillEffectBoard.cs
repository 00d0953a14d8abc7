using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 지금 걸려 있는 스킬/아이템/드론 효과의 게시판. 종류마다 효과 하나 (값, 지수, 남은 시간) 를 가지고,
/// 켜져 있는 동안 Update 에서 남은 시간을 줄여 다 된 효과를 지운다. 무한 효과는 Remove/Reset 으로만 없어진다.
/// 같은 종류를 다시 Add 하면 새 값과 시간으로 바뀐다.
/// </summary>
public class HeroSkillEffectBoard : MonoBehaviour
{
	private class Effect
	{
		public double value;
		public int exponent;
		public float remainingTime;
		public bool infinity;
	}

	#region Members
	private readonly Dictionary<HeroSkill.Type, Effect> m_effectDictionary = new Dictionary<HeroSkill.Type, Effect>();
	private readonly List<HeroSkill.Type> m_expiredTypeList = new List<HeroSkill.Type>();
	#endregion

	#region Unity Messages
	private void Update()
	{
		float deltaTime = BlMonoBehaviourObjectManager.deltaTime;

		// 저장된 아이템 효과의 남은 시간도 같이 줄인다 (다음 시작 때 그 남은 시간으로 되살린다)
		BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.OnUpdate();

		m_expiredTypeList.Clear();
		foreach (KeyValuePair<HeroSkill.Type, Effect> pair in m_effectDictionary)
		{
			if (pair.Value.infinity)
			{
				continue;
			}
			pair.Value.remainingTime -= deltaTime;
			if (pair.Value.remainingTime <= 0f)
			{
				m_expiredTypeList.Add(pair.Key);
			}
		}
		for (int index = 0; index < m_expiredTypeList.Count; index++)
		{
			m_effectDictionary.Remove(m_expiredTypeList[index]);
		}
	}
	#endregion

	#region Public Interface
	public void Add(HeroSkill.Type type, float playTime, double value)
	{
		Add(type, playTime, value, 0);
	}

	public void Add(HeroSkill.Type type, float playTime, double value, int exponent)
	{
		Set(type, value, exponent, playTime, false);
	}

	public void AddInfinityEffect(HeroSkill.Type type, double value)
	{
		Set(type, value, 0, 0f, true);
	}

	public bool Exists(HeroSkill.Type type)
	{
		return m_effectDictionary.ContainsKey(type);
	}

	// 없는 효과의 값은 0
	public double GetValue(HeroSkill.Type type)
	{
		Effect effect;
		if (m_effectDictionary.TryGetValue(type, out effect))
		{
			return effect.value;
		}
		return 0.0;
	}

	// 단계별 아이템 (한 번에 하나만 걸린다) 의 값: 걸려 있는 것들의 합
	public double GetValue(HeroSkill.Type type1, HeroSkill.Type type2, HeroSkill.Type type3)
	{
		return GetValue(type1) + GetValue(type2) + GetValue(type3);
	}

	public float RemainingTime(HeroSkill.Type type)
	{
		Effect effect;
		if (m_effectDictionary.TryGetValue(type, out effect))
		{
			return effect.remainingTime;
		}
		return 0f;
	}

	public void Remove(HeroSkill.Type type)
	{
		m_effectDictionary.Remove(type);
	}

	public void Remove(int identifier)
	{
		Remove((HeroSkill.Type)identifier);
	}

	public void Reset()
	{
		m_effectDictionary.Clear();
	}
	#endregion

	#region Functions
	private void Set(HeroSkill.Type type, double value, int exponent, float playTime, bool infinity)
	{
		Effect effect;
		if (m_effectDictionary.TryGetValue(type, out effect) == false)
		{
			effect = new Effect();
			m_effectDictionary.Add(type, effect);
		}
		effect.value = value;
		effect.exponent = exponent;
		effect.remainingTime = playTime;
		effect.infinity = infinity;
	}
	#endregion
}
