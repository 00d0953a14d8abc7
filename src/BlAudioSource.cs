/*
 * Wraps one Unity AudioSource with its own volume, a master volume pushed in by BlSoundManager, a
 * type tag and a finish callback. The volume written to the AudioSource is the product of the two
 * volumes, recomputed whenever either changes. The Play methods clear the stop and finished flags,
 * Stop sets the stop flag, and UnPause reads it so that a stopped source is not restarted. The
 * finish callback depends on OnUpdate being called every frame, which BlSoundManager.Update does.
 */
using UnityEngine;

[AddComponentMenu("BlSoundMananger/BlAudioSource")]
public class BlAudioSource
{
	public enum CallBackEvent
	{
		FinishedWithNullData,
		WillBeFinished,
	}

	// self data
	private AudioSource		m_audioSource	= null;
	private float			m_volume		= 1.0f;
	private float			m_masterVolume	= 1.0f;
	/// <summary>
	/// Starts true, goes false on any Play call and true again only on Stop; Pause leaves it false
	/// so UnPause can tell paused from stopped.
	/// </summary>
	private bool			m_bStop			= true;

	// CallBackHandler
	private Callback		m_CallBack		= null;
	/// <summary>
	/// Only the Play methods clear this, so a looping clip reports its end at most once per Play
	/// call.
	/// </summary>
	private bool			m_bCalledFinished = false;

	// etc
	private Type			m_soundType 	= Type.None;

	public delegate void Callback( BlAudioSource sender, CallBackEvent currentEvent, object additionalData );
	public enum Type
	{
		None,
		BGM,
		Effect,
	}

	// property
	public AudioSource audioSource
	{
		set { m_audioSource = value; }
	}

	public bool HasAudioSource
	{
		get
		{
			// Unity's overloaded == also treats a destroyed component as null here.
			if( m_audioSource == null )
			{
				return false;
			}
			
			return true;
		}
	}

	public AudioClip clip
	{
		get { return m_audioSource.clip; }
		set { m_audioSource.clip = value; }
	}

	public bool isPlaying
	{
		get { return m_audioSource.isPlaying; }
	}

	public float time
	{
		get { return m_audioSource.time; }
		set { m_audioSource.time = value; }
	}

	public bool loop
	{
		get { return m_audioSource.loop; }
		set { m_audioSource.loop = value; }
	}

	public float length
	{
		get
		{
			// A source with no clip reports length 0.
			float length = 0.0f;
			if( m_audioSource.clip != null )
			{
				length = m_audioSource.clip.length;
			}
			return length;
		}
	}
	
	public float volume
	{
		get
		{
			return m_volume;
		}
		
		set
		{
			m_volume = value;
			Volume_Apply();
		}
	}
	
	public bool mute
	{
		get
		{
			return m_audioSource.mute;
		}
		
		set
		{
			m_audioSource.mute = value;
		}
	}

	public float pitch
	{
		get { return m_audioSource.pitch; }
		set { m_audioSource.pitch = value; }
	}

	public Callback callBack
	{
		get { return m_CallBack; }
		set { m_CallBack = value; }
	}

	public Type SoundType
	{
		get { return m_soundType; }
		set { m_soundType = value; }
	}









	public void Play()
	{
		PlayAtTime( 0.0f );
	}

	public void PlayAtTime( float time )
	{
		m_audioSource.time = time;
		m_audioSource.Play();
		m_bStop = false;
		m_bCalledFinished = false;
	}

	public void PlayDelayed( float delay )
	{
		m_audioSource.time = 0.0f;
		m_audioSource.PlayDelayed( delay );
		m_bStop = false;
		m_bCalledFinished = false;
	}

	public void PlayOneShot( AudioClip clip, float volume )
	{
		m_audioSource.PlayOneShot( clip, volume );
	}

	public void PlayOneShot( AudioClip clip )
	{
		m_audioSource.PlayOneShot( clip );
	}

	public void Stop()
	{
		m_audioSource.time = 0.0f;
		m_bStop = true;
		m_audioSource.Stop();
	}

	/// <summary>
	/// Pause keeps the playback time, with m_bStop left false so UnPause can resume.
	/// </summary>
	public void Pause()
	{
		if( m_audioSource.isPlaying )
		{
			float currentPlayingTime = m_audioSource.time;
			m_audioSource.time = currentPlayingTime;
			m_audioSource.Pause();
		}
	}

	public void UnPause()
	{
		if( m_audioSource.isPlaying == false && m_bStop == false )
		{
			m_audioSource.Play();
		}
	}

	public void DestroyAudioSource()
	{
		Object.Destroy( m_audioSource );
	}

	public void OnUpdate()
	{
		if( m_audioSource.isPlaying == false )
		{
			return;
		}

		// 終了時刻に達したとき
		if( (m_audioSource.time > (length - 0.1f) ) && m_bCalledFinished == false )
		{
			// The callback fires once playback passes 0.1 s before the end: for a 3.0 s clip, once
			// time exceeds 2.9.
			m_bCalledFinished = true;
			
			// LunchCallback
			if( m_CallBack != null )
			{
				m_CallBack( this, CallBackEvent.FinishedWithNullData, null );
			}
		}
	}







	public void ManagerEventHandler( BlSoundManager sender, BlSoundManager.ManagerEvent managerEvent, object data )
	{
		switch( managerEvent )
		{
		case BlSoundManager.ManagerEvent.MasterVolumeChangedWithVolume:
			// The data is the clamped master volume, boxed as a float by
			// BlSoundManager.MasterVolume.
			m_masterVolume = (float)data;
			Volume_Apply();
			break;
			
		} 
	}









	// Private Functions
	private void Volume_Apply() 
	{
		// For example, a master volume of 0.5 and an own volume of 0.8 give 0.4.
		m_audioSource.volume = m_masterVolume * m_volume;
	}
}
