/*
 * Keeps a pool of BlAudioSource wrappers on one persistent GameObject, a cache of clips keyed by
 * file name, and the names of looping BGM clips to restart later. Play calls take the first source
 * not playing, grow the pool by one when all are busy, load the clip on first use, and start
 * playback only when that type is enabled. Other calls address a source by the pool index that
 * Play returns, or by clip name. Volume and enable changes go out through one multicast delegate
 * that each wrapper joins when created, and Update drives each wrapper's end-of-clip check.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BlSoundMananger/BlSoundManager")]
public class BlSoundManager : MonoBehaviour
{
	/// <summary>
	/// Only MasterVolumeChangedWithVolume carries data, the clamped volume; the others pass null,
	/// and wrappers ignore them.
	/// </summary>
	public enum	ManagerEvent
	{
		MasterVolumeChangedWithVolume,
		EnableBGMPlay,
		DisableBGMPlay,
		EnableEffectSoundPlay,
		DisableEffectSoundPlay,
	}

	private delegate void FindAudioSource( BlAudioSource audioSource );
	public delegate void ManagerEventHandler( BlSoundManager sender, ManagerEvent managerEvent, object data );
	
	// instance
	static		GameObject	instanceObject = null;
	static		BlSoundManager instance = null;
	/// <summary>
	/// Sources created in Awake; after that the pool grows one source at a time in
	/// SettingPlayAudioSource.
	/// </summary>
	static	private		int	m_BeginAudioSourcesCount = 20;
	/// <summary>
	/// Checked once at the start of each AddAudioSource call; when the pool already holds this
	/// many, nothing is added.
	/// </summary>
	static public	int	MaxAudioSourcesCount = 32;
	/// <summary>
	/// Holds each wrapper's ManagerEventHandler, added on creation and removed in
	/// RemoveAudioSource, plus handlers from AddManagerCallback; Awake's initial sources make it
	/// non-null before any setter invokes it.
	/// </summary>
	private		ManagerEventHandler m_eventReceiver;
	
	//+ phrase object
	private		List<string>		m_reserveSoundList = new List<string>(); // 再開用リスト
	/// <summary>
	/// Indices returned by Play are positions in this list; RemoveAudioSource takes from the front,
	/// which shifts every later index down.
	/// </summary>
	private		List<BlAudioSource> m_audioSources = new List<BlAudioSource>();
	/// <summary>
	/// LoadAudioClip renames each clip to its key, so the clip.name comparisons used by name
	/// lookups, Stop and the reserve list match these keys.
	/// </summary>
	private		Dictionary<string, AudioClip> m_audioClips = new Dictionary<string, AudioClip>();

	//+ etc
	// play settings
	private		float				m_MasterVolume = 1.0f;//0-1	
	/// <summary>
	/// These two flags decide, through CheckPlayableSoundType, whether Play actually starts a
	/// source.
	/// </summary>
	private		bool				m_bBGMPlay = true;
	private		bool				m_bEffectPlay = true;

	static FindAudioSource s_findAudioSourceFirst;
	static FindAudioSource s_findAudioSourceSecond;

	/// <summary>
	/// instanceObject is assigned before AddComponent because Awake runs inside AddComponent and
	/// adds its AudioSources to instanceObject. DontDestroyOnLoad keeps the pool and clip cache
	/// across scene loads.
	/// </summary>
	static public BlSoundManager Instance
	{
		get
		{
			if( instance == null )
			{
				instanceObject = new GameObject();
				instanceObject.name = "SoundManager";	
				instance = instanceObject.AddComponent<BlSoundManager>();
				DontDestroyOnLoad( instanceObject );
			}
			return instance;
		}
	}
	
	public List<BlAudioSource> AudioSources
	{
		get { return m_audioSources; } 
	}
	
	public float MasterVolume
	{
		get
		{
			return m_MasterVolume;
		}
		
		set
		{
			// For example, 1.3 becomes 1.0 and -0.2 becomes 0.0; the broadcast then makes each
			// wrapper recompute master times own volume.
			if( value > 1.0f )
			{
				value = 1.0f;
			}
			else if( value < 0.0f )
			{
				value = 0.0f;
			}
			
			m_MasterVolume = value;
			
			m_eventReceiver( this, ManagerEvent.MasterVolumeChangedWithVolume, m_MasterVolume );
		}
	}

	public bool IsEnableBGMPlay
	{
		get { return m_bBGMPlay; }
		set
		{
			// Invoke the manager event
			bool bOld = m_bBGMPlay;
			// The field is set before any event, so handlers reading IsEnableBGMPlay see the new
			// value.
			m_bBGMPlay = value;
			
			if( bOld != value )
			{
				if( value == true )
				{
					// マネージャ側の設定を変更.
					m_eventReceiver( this, ManagerEvent.EnableBGMPlay, null );
					
					// replay
					int numReserve = m_reserveSoundList.Count;
					// The count is taken first; each Play here picks a free source, and can grow
					// the pool or reload a clip that was unloaded.
					for( int count = 0; count < numReserve; count++)
					{
						// loopsound.
						Play( BlAudioSource.Type.BGM, m_reserveSoundList[ count ], true, 1.0f );
					}
					
					// TZBattleSoundManagerの設定に強制フォースアクセス
					BlSingleton<TZSoundManager>.Instance.BattleSound_CurrentVolumeApply();
				}
				else if( value == false )
				{
					// マネージャ側の設定を変更.
					StopByType( BlAudioSource.Type.BGM );
					// 発行呼び出し
					m_eventReceiver( this, ManagerEvent.DisableBGMPlay, null );
				}
			}
		}
	}

	public bool IsEnableEffectPlay
	{
		get { return m_bEffectPlay; }
		set
		{
			// Invoke the manager event				
			if( m_bEffectPlay != value )
			{
				if( value == true )
				{
					// enable
					m_eventReceiver( this, ManagerEvent.EnableEffectSoundPlay, null );
				}
				else if( value == false )
				{
					// マネージャ側の設定を変更.
					StopByType( BlAudioSource.Type.Effect );
					// 発行呼び出し
					m_eventReceiver( this, ManagerEvent.DisableEffectSoundPlay, null );
				}
			}
			// Updated only after the events, so handlers reading IsEnableEffectPlay during them
			// still see the old value.
			m_bEffectPlay = value;
		}
	}

	







	///////////////////////////////////////////////////////////////////
	// MonoBehaviour Process
	///////////////////////////////////////////////////////////////////
	void Awake()
	{
		// Runs during AddComponent in Instance, once instanceObject is already set.
		AddAudioSource( m_BeginAudioSourcesCount );
	}

	public void EmptyFucntion()
	{
		
	}






	
	///////////////////////////////////////////////////////////////////
	// Predefined Functions
	///////////////////////////////////////////////////////////////////
#region -
	private void AddAudioSource( int count )
	{
		if( m_audioSources.Count >= MaxAudioSourcesCount )
		{
			return;
		}
		
		for( int count2 = 0; count2 < count; count2++ )
		{
			// Every pooled AudioSource is a component on the same shared GameObject; playOnAwake
			// is off so adding one makes no sound.
			AudioSource audioSource = instanceObject.AddComponent<AudioSource>();
			audioSource.playOnAwake = false;
			CreateBIAudioSource( audioSource );
		}
	}
	
	
	private void CreateBIAudioSource( AudioSource audiSource )
	{
		// Create A new AudioSource.
		BlAudioSource bIAudioSource = new BlAudioSource();
		bIAudioSource.audioSource = audiSource;
		// Subscribing here is what lets master volume changes reach this source.
		m_eventReceiver += bIAudioSource.ManagerEventHandler;
		m_audioSources.Add( bIAudioSource );
	}
	
	
	private void RemoveAudioSource( int count )
	{
		// Removes from the front of the pool; a count larger than the pool throws
		// ArgumentOutOfRangeException from the list indexer.
		for ( int index = 0; index < count; index++ )
		{
			BlAudioSource bIAudioSource = m_audioSources[0];
			// Unsubscribed before destruction so later broadcasts do not reach the destroyed
			// component.
			m_eventReceiver -= bIAudioSource.ManagerEventHandler;
			m_audioSources.RemoveAt( 0 );
			bIAudioSource.DestroyAudioSource();
		}
	}
	
	
	public int GetAudioSourceCount()
	{
		return m_audioSources.Count;
	}
#endregion






	// find the audiosource that is not working or returns null.
#region -
	
	private BlAudioSource GetNotPlayingAudioSource()
	{
		int index = 0;
		return GetNotPlayingAudioSource( out index );
	}
	
	/// <summary>
	/// Returns the first source in list order whose isPlaying is false, which in Unity includes
	/// paused sources; all busy gives index -1 and null.
	/// </summary>
	public BlAudioSource GetNotPlayingAudioSource( out int index )
	{
		int count = m_audioSources.Count;
		int count2 = 0;
		while( count2 < count )
		{
			if( m_audioSources[count2].isPlaying == false )
			{
				index = count2;
				return m_audioSources[count2];
			}
			count2++;
		}
		index = -1;
		return null;
	}
#endregion






#region -
	/// <summary>
	/// Returns the first source in list order holding this clip, playing or not, or null when none
	/// does.
	/// </summary>
	public BlAudioSource GetAudioSource( string clipFileName )
	{
		int count = m_audioSources.Count;
		int count2 = 0;
		while( count2 < count )
		{
			if( m_audioSources[count2].clip != null && m_audioSources[count2].clip.name == clipFileName  )
			{
				return m_audioSources[count2];
			}
			count2++;
		}
		return null;
	}
	
	
	/// <summary>
	/// Out-of-range indices give null instead of throwing.
	/// </summary>
	public BlAudioSource GetAudioSource( int index )
	{
		if( index >= m_audioSources.Count || index < 0 )
		{
			return null;
		}
		return m_audioSources[ index ];
	}


	// 与えたファイル名をコールバック
	private void FindAudioSourceArrayWithProcessRoutine( string clipFileName, FindAudioSource callback )
	{
		// The count is taken once, so the callback must not add or remove pool sources.
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			// null
			if( m_audioSources[count2].clip == null )
			{
				continue;
			}
			if( m_audioSources[count2].clip.name == clipFileName )
			{
				callback( m_audioSources[count2] );
			}
		}
	}
	
	/// <summary>
	/// Every source holding the clip, in pool order; an empty array when none does.
	/// </summary>
	private BlAudioSource[] GetAudioSourceArrayByClipName( string clipFileName, FindAudioSource callback )
	{
		List<BlAudioSource> list = new List<BlAudioSource>();
		int count = m_audioSources.Count;
		for( int i = 0; i < count; ++i )
		{
			if( m_audioSources[ i ].clip != null && m_audioSources[ i ].clip.name == clipFileName )
			{
				list.Add( m_audioSources[ i ] );
			}
		}

		return list.ToArray ();
	}
#endregion






#region -
	//+ helper function 
	//-
	// AudioClip is loaded into Memory
	public void LoadAudioClip( string clipFileName )
	{
		// Nothing is stored when the loader returns null or a non-clip, since the as cast then
		// yields null. Dictionary.Add throws on a key already present, so callers check
		// ContainsKey first.
		AudioClip audioClip;
		audioClip = BlAssetsLoader.Instance.Load(clipFileName)as AudioClip;
		if(audioClip!=null)
		{
			audioClip.name = clipFileName;
			// Clips that do not preload get their audio data loaded now, so the first Play need
			// not wait for it.
			if( audioClip.preloadAudioData == false )
			{
				audioClip.LoadAudioData();
			}
			m_audioClips.Add( clipFileName, audioClip );
		}
	}

	/// <summary>
	/// Same as the single-argument overload, except that the loader is given a location.
	/// </summary>
	public void LoadAudioClip( string clipFileName,BlAssetsLocation loadLocation )
	{

		AudioClip audioClip;
		audioClip = BlAssetsLoader.Instance.Load(clipFileName,loadLocation)as AudioClip;
		{
			if (audioClip!=null)
			{
				audioClip.name = clipFileName;
				if( audioClip.preloadAudioData == false )
				{
					audioClip.LoadAudioData();
				}
				m_audioClips.Add (clipFileName, audioClip);
			}
		}
	}
#endregion


	//-
	// AudioClip is UNloaded from the memory
	public void UnloadAudioClip( string clipFileName )
	{
		// A missing name is a no-op, as when two sources share one clip in StopAllAndUnloadData.
		if( m_audioClips.ContainsKey( clipFileName ) == false )
		{
			return;
		}
		
		AudioClip audioClip = m_audioClips[ clipFileName ];
		// Audio data is unloaded only for clips not set to preload; preloaded clips are just
		// dropped from the cache.
		if( audioClip.preloadAudioData == false )
		{
			m_audioClips.Remove( clipFileName );			
			audioClip.UnloadAudioData();
		}
		else
		{
			// 本来は切るんだけど.
			m_audioClips.Remove( clipFileName );
		}
	}

	
	/// <summary>
	/// For example, with 32 sources all playing, AddAudioSource(1) adds nothing, the second search
	/// also fails, and callers get index -1.
	/// </summary>
	private BlAudioSource SettingPlayAudioSource( string clipFileName, bool bLoop, out int index )
	{
		// 使用可能がない場合.
		BlAudioSource audioSource = GetNotPlayingAudioSource( out index );
		if( audioSource == null )
		{
			// 1つ追加.
			AddAudioSource(1);
			audioSource = GetNotPlayingAudioSource( out index );
			if( audioSource == null )
			{
				// failed the process.
				return null;
			}
		}
		
		// A clip is loaded on first use; null is returned if the load stores nothing.
		if( m_audioClips.ContainsKey( clipFileName ) == false )
		{
			this.LoadAudioClip( clipFileName );
			if( m_audioClips.ContainsKey( clipFileName ) == false )
			{
				// さっき作ろうとして失敗しているので.
				return null;
			}
		}
		
		// settings.
		audioSource.loop					= bLoop;
		audioSource.clip = m_audioClips[ clipFileName ];

		return audioSource;
	}
	
	
	/// <summary>
	/// Type.None is always playable.
	/// </summary>
	private bool CheckPlayableSoundType( BlAudioSource.Type soundType )
	{
		bool flag = true;
		
		// check enabled state condition.
		if( soundType == BlAudioSource.Type.BGM && m_bBGMPlay == false )
		{
			flag = false;
		}
		
		if( soundType == BlAudioSource.Type.Effect && m_bEffectPlay == false )
		{
			flag = false;
		}

		return flag;
	}

#region -
	//+ public
	//-
	public int Play( BlAudioSource.Type soundType, string clipFileName, bool bLoop = false, float pitch = 1.0f )
	{
		// Returns the pool index or -1. When the type is disabled, the source is still given its
		// clip, loop, type and pitch and the index is returned, but playback does not start.
		int index = -1;
		BlAudioSource audioSource = SettingPlayAudioSource( clipFileName, bLoop, out index );
		if( audioSource == null )
		{
			return -1;
		}
		audioSource.SoundType = soundType;
		audioSource.pitch = pitch;
		
		// check enabled state condition.
		if( CheckPlayableSoundType( soundType ) == true )
		{
			// play
			audioSource.Play();
		}
		
		// Looping BGM is recorded even when BGM is disabled, so enabling BGM starts it.
		if( soundType == BlAudioSource.Type.BGM && bLoop == true )
		{
			m_reserveSoundList.AddIfDoesNotContain( clipFileName );
		}
		
		return index;
	}

	public int Play( BlAudioSource.Type soundType, string clipFileName, float volume, bool bLoop, float pitch = 1.0f )
	{
		// The volume goes to the same source after playback starts; a failed Play (-1) skips it.
		int index = Play( soundType, clipFileName, bLoop, pitch );
		
		if( index >= 0 )
		{
			SetVolume(index, volume);
		}
		
		return index;
	}
	public void Play(int audioSourceIndex, BlAudioSource.Type soundType, string clipFileName, bool bLoop, float pitch = 1.0f)
	{
		if( m_audioClips.ContainsKey( clipFileName ) == false )
		{
			this.LoadAudioClip( clipFileName );
		}
		
		// 2回もいじるのやめてほしいけどClipだけ登録。
		if( m_audioSources[audioSourceIndex].clip != null )
		{
			// The slot's previous clip leaves the reserve list, so a replaced looping BGM is not
			// restarted when BGM is enabled.
			m_reserveSoundList.Remove( m_audioSources[audioSourceIndex].clip.name );
		}
		m_audioSources[audioSourceIndex].clip = m_audioClips[clipFileName];
		m_audioSources[audioSourceIndex].SoundType = soundType;
		m_audioSources[audioSourceIndex].pitch = pitch;
		
		// check enabled state condition.
		if( CheckPlayableSoundType( soundType ) == true )
		{
			// play
			m_audioSources[audioSourceIndex].Play();
		}
		
		if( soundType == BlAudioSource.Type.BGM && bLoop == true )
		{
			m_reserveSoundList.AddIfDoesNotContain( clipFileName );
		}
		
		m_audioSources[audioSourceIndex].loop = bLoop;
	}
	
	/// <summary>
	/// Same flow as the first Play overload, but starts at timePoint seconds and leaves pitch
	/// unchanged.
	/// </summary>
	public int PlayAtTime( BlAudioSource.Type soundType, string clipFileName, float timePoint, bool bLoop )
	{
		int index = -1;
		BlAudioSource audioSource = SettingPlayAudioSource( clipFileName, bLoop, out index );
		if( audioSource == null )
		{
			return -1;
		}
		audioSource.SoundType = soundType;
		
		// check enabled state condition.
		if( CheckPlayableSoundType( soundType ) == true )
		{
			// play
			audioSource.PlayAtTime( timePoint );
		}
		
		if( soundType == BlAudioSource.Type.BGM && bLoop == true )
		{
			m_reserveSoundList.AddIfDoesNotContain( clipFileName );
		}
		
		return index;
	}
	
	public void PlayAtTime( int audioSourceIndex, BlAudioSource.Type soundType, string clipFileName, float timePoint, bool bLoop )
	{
		if( m_audioClips.ContainsKey( clipFileName ) == false )
		{
			this.LoadAudioClip( clipFileName );
		}
		
		// Unlike Play(int, ...), the slot's previous clip stays in the reserve list.
		m_audioSources[audioSourceIndex].clip = m_audioClips[clipFileName];
		m_audioSources[audioSourceIndex].SoundType = soundType;
		
		// check enabled state condition.
		if( CheckPlayableSoundType( soundType ) == true )
		{
			// play
			m_audioSources[audioSourceIndex].PlayAtTime( timePoint );
		}
		
		if( soundType == BlAudioSource.Type.BGM && bLoop == true )
		{
			m_reserveSoundList.AddIfDoesNotContain( clipFileName );
		}
		
		m_audioSources[audioSourceIndex].loop = bLoop;
	}

	/// <summary>
	/// Plays the clip as a one-shot on the slot without touching its clip, type or loop; no reserve
	/// entry is made.
	/// </summary>
	public void PlayOneShot(int audioSourceIndex, string clipFileName, float volumScale)
	{
		if( m_audioClips.ContainsKey( clipFileName ) == false )
		{
			this.LoadAudioClip( clipFileName );
		}

		m_audioSources [audioSourceIndex].PlayOneShot(m_audioClips [clipFileName], volumScale);
		
	}

	public void PlayOneShot(int audioSourceIndex, string clipFileName)
	{
		if( m_audioClips.ContainsKey( clipFileName ) == false )
		{
			this.LoadAudioClip( clipFileName );
		}
		
		m_audioSources [audioSourceIndex].PlayOneShot(m_audioClips [clipFileName]);
		
	}

	/// <summary>
	/// Same flow as the first Play overload, but playback starts after delay seconds and pitch is
	/// left unchanged.
	/// </summary>
	public int PlayDelay( BlAudioSource.Type soundType, string clipFileName, float delay, bool bLoop )
	{
		int index = -1;
		BlAudioSource audioSource = SettingPlayAudioSource( clipFileName, bLoop, out index );
		if( audioSource == null )
		{
			return -1;
		}
		audioSource.SoundType = soundType;
		
		// check enabled state condition.
		if( CheckPlayableSoundType( soundType ) == true )
		{
			// play
			audioSource.PlayDelayed( delay );
		}
		
		if( soundType == BlAudioSource.Type.BGM && bLoop == true )
		{
			m_reserveSoundList.AddIfDoesNotContain( clipFileName );
		}
		return index;
	}
	
	public void PlayDelay( int audioSourceIndex, BlAudioSource.Type soundType, string clipFileName, float delay, bool bLoop )
	{
		if( m_audioClips.ContainsKey( clipFileName ) == false )
		{
			this.LoadAudioClip( clipFileName );
		}
		
		m_audioSources[audioSourceIndex].clip = m_audioClips[clipFileName];
		m_audioSources[audioSourceIndex].SoundType = soundType;
		
		// check enabled state condition.
		if( CheckPlayableSoundType( soundType ) == true )
		{
			// play
			m_audioSources[audioSourceIndex].PlayDelayed( delay );
		}
		
		if( soundType == BlAudioSource.Type.BGM && bLoop == true )
		{
			m_reserveSoundList.AddIfDoesNotContain( clipFileName );
		}
		
		m_audioSources[audioSourceIndex].loop = bLoop;
	}
	
	// true or false
	public bool IsPlaying( int audioSourceIndex )
	{
		return m_audioSources[audioSourceIndex].isPlaying;
	}
	
	public bool IsPlaying( string clipFileName )
	{
		// Only the first source holding the clip is checked.
		BlAudioSource audioSource = GetAudioSource( clipFileName );
		if( audioSource != null )
		{
			return audioSource.isPlaying;
		}	
		return false;
	}
	
	// Get the time at which the AudioClip is currently playing.
	public float GetAudioTime( int audioSourceIndex )
	{
		return m_audioSources[audioSourceIndex].time;
	}
	
	public float GetAudioTime( string clipFileName )
	{
		BlAudioSource audioSource = GetAudioSource(clipFileName);		
		if( audioSource != null )
		{
			return audioSource.time;
		}
		
		// -1 marks that no source holds the clip.
		return -1.0f;
	}
	
	/// <summary>
	/// The time parameter is an int, so only whole seconds can be set here.
	/// </summary>
	public void SetAudioTime( int audioSourceIndex, int time )
	{
		m_audioSources[audioSourceIndex].time = time;
	}
	
	public void SetAudioTime( string clipFileName, int time )
	{
		// Applied to every source holding the clip, not just the first.
		FindAudioSourceArrayWithProcessRoutine( clipFileName, delegate( BlAudioSource audioSource ) 
		                                       {
			audioSource.time = time;
		} );
	}
	
	// Get the current audiosource volume.
	public float GetVolume( int audioSourceIndex )
	{
		return m_audioSources[audioSourceIndex].volume;
	}
	
	public float GetVolume( string clipFileName )
	{
		BlAudioSource audioSource = GetAudioSource(clipFileName);		
		if( audioSource != null )
		{
			return audioSource.volume;
		}
		
		// -1 marks that no source holds the clip.
		return -1.0f;
	}
	
	// Set the current audiosource volume.
	public void SetVolume( int audioSourceIndex, float volume )
	{
		m_audioSources[audioSourceIndex].volume = volume;
	}
	
	public void SetVolume( string clipFileName, float volume )
	{
		// Sets the own volume of each matching source; each applies the master volume on top.
		FindAudioSourceArrayWithProcessRoutine( clipFileName, delegate( BlAudioSource audioSource ) 
		                                       {
			audioSource.volume = volume;
		} );
	}
	
	// to Pause the AudioClip
	public void Pause( int audioSourceIndex )
	{
		m_audioSources[audioSourceIndex].Pause();
	}
	
	public void Pause( string clipFileName)
	{
		FindAudioSourceArrayWithProcessRoutine( clipFileName, delegate( BlAudioSource audioSource ) 
		{
			audioSource.Pause();
		} );
	}
	
	public void PauseAll()
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			m_audioSources[count2].Pause();
		}
	}

	public void PauseByType( BlAudioSource.Type soundType )
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			if( m_audioSources[count2].SoundType == soundType )
			{
				m_audioSources[count2].Pause();
			}
		}
	}
	
	// to UnPause the AudioClip
	public void UnPause( int audioSourceIndex )
	{
		m_audioSources[audioSourceIndex].UnPause();
	}
	
	public void UnPause(string clipFileName)
	{
		FindAudioSourceArrayWithProcessRoutine( clipFileName, delegate( BlAudioSource audioSource ) 
		{
			audioSource.UnPause();
		} );
	}
	
	public void UnPauseAll()
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			m_audioSources[count2].UnPause();
		}
	}
	
	public void UnPauseByType( BlAudioSource.Type soundType )
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			if( m_audioSources[count2].SoundType == soundType )
			{
				m_audioSources[count2].UnPause();
			}
		}
	}
	
	// To Stop the AudioClip (Termination)
	public void Stop( int audioSourceIndex )
	{
		m_audioSources[audioSourceIndex].Stop();
		// Removing the name stops this clip from being restarted when BGM is enabled again.
		if ( m_audioSources[audioSourceIndex].clip != null ) 
		{
			m_reserveSoundList.Remove (m_audioSources [audioSourceIndex].clip.name);
		}
	}
	
	public void Stop( string clipFileName )
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			if( m_audioSources[count2].clip != null && m_audioSources[count2].clip.name == clipFileName )
			{
				m_audioSources[count2].Stop();
				// Every source with the clip stops, and its name leaves the reserve list.
				m_reserveSoundList.Remove( m_audioSources[count2].clip.name );
			}
		}
	}
	
	/// <summary>
	/// The reserve list is kept, so enabling BGM later restarts the looping BGM clips.
	/// </summary>
	public void StopAll()
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			m_audioSources[count2].Stop();
		}
	}
	
	/// <summary>
	/// Each stopped source gives up its clip; the reserve list is kept, so a replay reloads those
	/// clips through Play.
	/// </summary>
	public void StopAllAndUnloadData()
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			m_audioSources[count2].Stop();
			
			if( m_audioSources[count2].clip != null )
			{
				// The first source with a shared clip unloads it; later sources hit the
				// missing-key check in UnloadAudioClip.
				this.UnloadAudioClip( m_audioSources[count2].clip.name );
				m_audioSources[count2].clip = null;
			}
		}
	}
	
	/// <summary>
	/// Reserve entries are kept, which lets IsEnableBGMPlay restart them.
	/// </summary>
	private void StopByType( BlAudioSource.Type soundType )
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			if( m_audioSources[count2].SoundType == soundType )
			{
				m_audioSources[count2].Stop();
			}
		}
	}
	
	// Set Mute. true, false to mute.
	public void Mute( int audioSourceIndex, bool value )
	{
		m_audioSources[audioSourceIndex].mute = value;
	}
	
	public void Mute( string clipFileName, bool value )
	{
		FindAudioSourceArrayWithProcessRoutine( clipFileName, delegate( BlAudioSource audioSource ) 
		{
			audioSource.mute = value;
		} );
	}
	
	public void MuteAll( bool value )
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			m_audioSources[count2].mute = value;
		}
	}
	
	public void MuteByType( BlAudioSource.Type soundType, bool value )
	{
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			if( m_audioSources[count2].SoundType == soundType )
			{
				m_audioSources[count2].mute = value;
			}
		}
	}
	
	public void Loop( int audioSourceIndex, bool value )
	{
		m_audioSources[audioSourceIndex].loop = value;
	}
	
	public void Loop(string clipFileName, bool value)
	{
		FindAudioSourceArrayWithProcessRoutine( clipFileName, delegate( BlAudioSource audioSource ) 
		{
			audioSource.loop = value;
		} );
	}
	
	// Retrieves the length in seconds of the AudioClip.
	public float GetAudioClipLength( string clipFileName )
	{
		// The clip must already be loaded; otherwise the dictionary throws KeyNotFoundException.
		return m_audioClips[ clipFileName ].length;
	}	
	
	public void SetAudioSourceCallBack( int audioSourceIndex, BlAudioSource.Callback callback)
	{
		// This overload combines with any callback already set, while the clip-name overload
		// replaces it.
		m_audioSources[ audioSourceIndex ].callBack += callback;
	}
	
	public void SetAudioSourceCallBack( string clipFileName, BlAudioSource.Callback callback )
	{
		FindAudioSourceArrayWithProcessRoutine( clipFileName, delegate( BlAudioSource audioSource ) 
		{
			audioSource.callBack = callback;
		});
	}
	
#region -
	//- custom
	//+ helper function
	public void AddManagerCallback( ManagerEventHandler callback )
	{
		// Handlers added here receive the same broadcasts as the pooled wrappers.
		m_eventReceiver += callback;
	}
	
	public void RemoveManagerCallback( ManagerEventHandler callback )
	{
		m_eventReceiver -= callback;
	}
#endregion







	// Update is called once per frame
	void Update ()
	{
		// Finish callbacks only fire while this component is enabled, since Unity calls Update
		// only then.
		int count = m_audioSources.Count;
		for( int count2 = 0; count2 < count; count2++ )
		{
			m_audioSources[count2].OnUpdate();// 終了イベントのフラグを管理している。
		}
	}
#endregion
}
