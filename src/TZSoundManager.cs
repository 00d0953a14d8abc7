/*
 * Gates and routes sound playback over the 20 audio slots kept by BlSoundManager. Each slot-based
 * Play variant first records the clip name. It then asks CheckPlayable whether the sound type is
 * under its per-type cap, passes its random chance and fits under the global cap. It takes the
 * first idle slot and remembers which type it holds, so later per-type counts can see it. Every
 * clip name ever requested is kept so Update can fade all of them together: toward full volume
 * while no UI layer is open and toward 0.3 while one is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TZSoundManager : BlSingleton<TZSoundManager>
{
	/// <summary>
	/// Records which sound type was last started in each slot; the array index matches the
	/// BlSoundManager slot index.
	/// </summary>
	private struct AudioSlot
	{
		public int soundType;
	}

	/// <summary>
	/// Percent chance rule for one sound type, checked by CheckPlayable.
	/// </summary>
	private struct AudioPlayChance
	{
		public int soundType;
		public int chance;
	}

	/// <summary>
	/// Limit on how many sounds of one type may be playing at once.
	/// </summary>
	private struct AudioPlayMaxCount
	{
		public int soundType;
		public int MaxCount;
	}

	/// <summary>
	/// Slot count pushed to BlSoundManager in Awake; the loops and the global cap below use the
	/// literal 20, so they must change together with this value.
	/// </summary>
	private const int MaxAudioSourceCount = 20;

	private TZSoundManager.AudioSlot[] m_audioSlots;

	private List<TZSoundManager.AudioPlayChance> m_playChance = new List<TZSoundManager.AudioPlayChance>();

	private List<TZSoundManager.AudioPlayMaxCount> m_playMaxCount = new List<TZSoundManager.AudioPlayMaxCount>();

    private List<string> battleSoundFileNameList = new List<string>();
    private float battleSoundVolume = 1.0f;

    public BlSoundManager Manager
    {
        get
        {
            return BlSoundManager.Instance;
        }
    }

    public void EmptyFunc()
    {
    }

	/// <summary>
	/// Chance rules for types 1 and 3 are read from the system data table here, so calling
	/// InitAudiouCondition after Awake removes them as well.
	/// </summary>
	private void Awake()
	{
		BlSoundManager.MaxAudioSourcesCount = MaxAudioSourceCount;
		this.m_audioSlots = new TZSoundManager.AudioSlot[20];
		this.AddPlayChanceOption(1, (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SoundPlayChanceBeHit).value);
		this.AddPlayChanceOption(3, (int)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.SoundPlayChanceGrunt).value);
	}

	public void InitAudiouCondition()
	{
		m_playChance.RemoveRange(0, this.m_playChance.Count);
		m_playMaxCount.RemoveRange(0, this.m_playMaxCount.Count);
	}

	/// <summary>
	/// A type with several entries in a list must pass every one of them. The chance roll takes an
	/// integer from 0 to 99 and rejects when it exceeds chance, so chance 30 lets 31 of 100 rolls
	/// through, 99 or more always passes and a negative value always rejects. A type with no
	/// entries skips both loops and is limited only by the 20-slot total.
	/// </summary>
	private bool CheckPlayable(int type)
	{
		int count = this.m_playMaxCount.Count;
		for (int i = 0; i < count; i++) {
			if (type == this.m_playMaxCount[i].soundType) {
				if (this.GetPlayingAudioCount(type) >= this.m_playMaxCount[i].MaxCount) {
					return false;
				}
			}
		}
		count = this.m_playChance.Count;
		for (int i = 0; i < count; i++) {
			if (type == this.m_playChance[i].soundType) {
				if (UnityEngine.Random.Range(0, 100) > this.m_playChance[i].chance) {
					return false;
				}
			}
		}
		if (this.GetPlayingAudioCount() >= 20) {
			return false;
		}
		return true;
	}

	public void AddPlayChanceOption(int soundType, int chance)
	{
		TZSoundManager.AudioPlayChance audioPlayChance = default(TZSoundManager.AudioPlayChance);
		audioPlayChance.soundType = soundType;
		audioPlayChance.chance = chance;
		m_playChance.Add(audioPlayChance);
	}

	public void AddPlayMaxCountOption(int soundType, int maxCount)
	{
		TZSoundManager.AudioPlayMaxCount audioPlayMaxCount = default(TZSoundManager.AudioPlayMaxCount);
		audioPlayMaxCount.soundType = soundType;
		audioPlayMaxCount.MaxCount = maxCount;
		this.m_playMaxCount.Add(audioPlayMaxCount);
	}

	/// <summary>
	/// Counts only slots started through a slot-based Play method with this type that are still
	/// playing; a finished slot keeps its old type but no longer counts because IsPlaying is false.
	/// </summary>
	private int GetPlayingAudioCount(int type)
	{
		int num = 0;
		for (int i = 0; i < 20; i++) {
			if (this.m_audioSlots[i].soundType == type && BlSoundManager.Instance.IsPlaying(i)) {
				num++;
			}
		}
		return num;
	}

	private int GetPlayingAudioCount()
	{
		int num = 0;
		for (int i = 0; i < 20; i++) {
			if (BlSoundManager.Instance.IsPlaying(i))
            {
				num++;
			}
		}
		return num;
	}

	/// <summary>
	/// Returns the lowest idle slot index, or -1 when all 20 are busy.
	/// </summary>
	private int GetNotPlayingAudioSlot()
	{
		for (int i = 0; i < 20; i++) {
			if (!BlSoundManager.Instance.IsPlaying(i)) {
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// The clip name is stored before the checks, so even a rejected request has its volume managed
	/// later. Returns the slot used, or -1 when the checks fail or no slot is idle. Volume is set
	/// by clip name, so every source playing that clip gets the current battle volume.
	/// </summary>
	public int Play(BlAudioSource.Type soundSpecify, int soundType, string clipFileName, bool bLoop = false, float pitch = 1f)
	{
        BattleSoundFileNameList_Add(clipFileName);

        if (!this.CheckPlayable(soundType))
        {
			return -1;
		}
		int notPlayingAudioSlot = this.GetNotPlayingAudioSlot();
		if (notPlayingAudioSlot == -1) {
			return -1;
		}

        BlSoundManager.Instance.Play(notPlayingAudioSlot, soundSpecify, clipFileName, bLoop, pitch);
        BlSoundManager.Instance.SetVolume(clipFileName, battleSoundVolume);
        this.m_audioSlots[notPlayingAudioSlot].soundType = soundType;
		return notPlayingAudioSlot;
	}

    /// <summary>
    /// Uses the BlSoundManager overload without a slot index, so no slot type is recorded and
    /// per-type caps do not count this sound; nothing is returned.
    /// </summary>
    public void PlayWithNoDuplication(BlAudioSource.Type soundSpecify, int soundType, string clipFileName, bool bLoop, float pitch = 1f)
    {
        BattleSoundFileNameList_Add(clipFileName);
        if (!CheckPlayable(soundType))
        {
            return;
        }

        BlSoundManager.Instance.Play(soundSpecify, clipFileName, bLoop, pitch);
        BlSoundManager.Instance.SetVolume(clipFileName, battleSoundVolume);
    }

	public int PlayAtTime(BlAudioSource.Type soundSpecify, int soundType, string clipFileName, float timePoint, bool bLoop)
	{
        BattleSoundFileNameList_Add(clipFileName);
        if (!this.CheckPlayable(soundType)) {
			return -1;
		}
		int notPlayingAudioSlot = this.GetNotPlayingAudioSlot();
		if (notPlayingAudioSlot == -1) {
			return -1;
		}
		BlSoundManager.Instance.PlayAtTime(notPlayingAudioSlot, soundSpecify, clipFileName, timePoint, bLoop);
        BlSoundManager.Instance.SetVolume(clipFileName, battleSoundVolume);
		this.m_audioSlots[notPlayingAudioSlot].soundType = soundType;
		return notPlayingAudioSlot;
	}

	public int PlayDelay(BlAudioSource.Type soundSpecify, int soundType, string clipFileName, float delay, bool bLoop)
	{
        BattleSoundFileNameList_Add(clipFileName);
        if (!this.CheckPlayable(soundType)) {
			return -1;
		}
		int notPlayingAudioSlot = this.GetNotPlayingAudioSlot();
		if (notPlayingAudioSlot == -1) {
			return -1;
		}
		BlSoundManager.Instance.PlayDelay(notPlayingAudioSlot, soundSpecify, clipFileName, delay, bLoop);
        BlSoundManager.Instance.SetVolume(clipFileName, battleSoundVolume);
		this.m_audioSlots[notPlayingAudioSlot].soundType = soundType;
		return notPlayingAudioSlot;
	}

    /////////////////////////////////////// Battle Sound Option ////////////////////////////////////////
    private void BattleSoundFileNameList_Add(string soundFileName)
    {
        // Names are kept without duplicates and never removed, so the list grows with each
        // distinct clip requested.
        if(battleSoundFileNameList.Contains(soundFileName) == false)
        {
            battleSoundFileNameList.Add(soundFileName);
        }
    }

    /// <summary>
    /// Reapplies the current battle volume to every clip name seen so far.
    /// </summary>
    public void BattleSound_CurrentVolumeApply()
    {
        var count = battleSoundFileNameList.Count;
        for(var i = 0; i < count; i++)
        {
            BlSoundManager.Instance.SetVolume(battleSoundFileNameList[i], battleSoundVolume);

        }
    }

    private void BattleSound_SetVolume(float volume)
    {
        battleSoundVolume = volume;
        BattleSound_CurrentVolumeApply();
    }

    /// <summary>
    /// Fades the battle volume at 1.4 per second: up to 1 while no UI layer is open, down to 0.3
    /// while one is. A full fade from 1 to 0.3 takes 0.7 / 1.4 = 0.5 seconds. Volumes are pushed
    /// only while a fade is in progress, so a steady state makes no SetVolume calls.
    /// </summary>
    private void Update()
    {
        if(false == BlSingleton<UILayerController>.Instance.IsLayerOpened)
        {
            if(battleSoundVolume < 1)
            {
                battleSoundVolume += 1.4f * BlMonoBehaviourObjectManager.deltaTime;
                if(battleSoundVolume > 1)
                {
                    battleSoundVolume = 1;
                }
                BattleSound_SetVolume(battleSoundVolume);
            }
        }
        else
        {
            if(battleSoundVolume > 0.3f)
            {
                battleSoundVolume -= 1.4f * BlMonoBehaviourObjectManager.deltaTime;
                if(battleSoundVolume < 0.3f)
                {
                    battleSoundVolume = 0.3f;
                }
                BattleSound_SetVolume(battleSoundVolume);
            }
        }
    }
}
