/*
 * Plays background music, one-shot sound effects and NPC speech through AudioSource components on
 * one persistent GameObject, which the Instance getter creates on first use. Clips are fetched
 * from the resource cache under Sound/Music, Sound/Effect or Sound/Speak. Music and effect volumes
 * are stored in PlayerPrefs. A shared pause flag, set by Pause, makes every Play call return until
 * UnPause clears it. Effects reuse an idle source from a growing pool, and an effect can lower the
 * music for the length of its clip.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENNOTIA
{
    [DisallowMultipleComponent, AddComponentMenu("")]
    public class AudioManager : MonoBehaviour
    {
        private AudioSource AudioSourceNpcSpeak;
        private AudioSource AudioSourceMainMusic;
        /// <summary>
        /// Pool of effect sources that only grows; idle entries are reused before a new one is
        /// added.
        /// </summary>
        private List<AudioSource> AudioSourceEffect;

        private static AudioManager mInstance = null;
        /// <summary>
        /// Set by Pause and cleared by UnPause; while it is true, PlayMusic, PlayEffect and
        /// PlaySpeak return without playing anything.
        /// </summary>
        private bool mIsPause = false;
        private float mMuiscVolume = 0.0f;
        private float mEffectVolume = 0.0f;
        /// <summary>
        /// Name of the last music clip that started; PlayMusic ignores a request for the same name,
        /// so calling it again does not restart the track.
        /// </summary>
        private string mBgMusicName = string.Empty;

        public static AudioManager Instance
        {
            get
            {
                // Both AudioSources and the effect list are created only here, so the other
                // members depend on the manager having been built through this getter.
                if (mInstance == null)
                {
                    GameObject instance = new GameObject("AudioManager");
                    DontDestroyOnLoad(instance);
                    mInstance = instance.AddComponent<AudioManager>();
                    mInstance.mIsPause = false;
                    mInstance.mMuiscVolume = PlayerPrefs.GetFloat("MusicVolume", 1.0f);
                    mInstance.mEffectVolume = PlayerPrefs.GetFloat("EffectVolume", 1.0f);
                    mInstance.AudioSourceNpcSpeak = instance.AddComponent<AudioSource>();
                    mInstance.AudioSourceMainMusic = instance.AddComponent<AudioSource>();
                    mInstance.AudioSourceMainMusic.loop = true;
                    mInstance.AudioSourceMainMusic.volume = mInstance.mMuiscVolume;
                    mInstance.AudioSourceEffect = new List<AudioSource>();
                }
                return mInstance;
            }
        }

        void Start()
        {
            // Re-applies the stored volumes, which also writes them back to PlayerPrefs; each
            // falls back to 1.0 when nothing was saved.
            SetMusicVolume(PlayerPrefs.GetFloat("MusicVolume", 1.0f));
            SetEffectVolume(PlayerPrefs.GetFloat("EffectVolume", 1.0f));
        }

        public void PlayMusic(string nName, bool nIsLoop = true)
        {
            if (mIsPause)
            {
                return;
            }
            if (!nName.Equals(mBgMusicName))
            {
                // If the lookup yields no clip, the current track keeps playing and mBgMusicName
                // is unchanged, so a later call with the same name tries the load again.
                AudioClip mClip = ResourceManager.Instance.LoadFromCache<AudioClip>("Sound/Music/" + nName);
                if (mClip != null)
                {
                    AudioSourceMainMusic.loop = nIsLoop;
                    AudioSourceMainMusic.clip = mClip;
                    AudioSourceMainMusic.Play();
                    mBgMusicName = nName;
                }
            }
        }

        public void PauseMusic()
        {
            AudioSourceMainMusic.Pause();
        }

        public void UnPauseMusic()
        {
            AudioSourceMainMusic.UnPause();
        }

        public float GetEffectVolume()
        {
            return mEffectVolume;
        }

        public float GetMusicVolume()
        {
            return mMuiscVolume;
        }

        // 设置音乐音量
        public void SetMusicVolume(float vValue = 1.0f)
        {
            PlayerPrefs.SetFloat("MusicVolume", vValue);
            PlayerPrefs.Save();
            mMuiscVolume = vValue;
            AudioSourceMainMusic.volume = mMuiscVolume;
        }

        /// <summary>
        /// Reads mMuiscVolume only when the wait ends, so a SetMusicVolume call made during an
        /// effect is kept.
        /// </summary>
        private System.Collections.IEnumerator ResetVolume(float deltaTime)
        {
            yield return new WaitForSeconds(deltaTime);
            AudioSourceMainMusic.volume = mMuiscVolume;
        }
        // 播放音效
        public void PlayEffect(string nName, float decreaseMusicRate = 1.0f)
        {
            if (mIsPause || string.IsNullOrEmpty(nName))
            {
                return;
            }
            AudioClip mClip = ResourceManager.Instance.LoadFromCache<AudioClip>("Sound/Effect/" + nName);
            if (!mClip)
            {
                return;
            }

            // Ducking example: with music at 0.8 and a rate of 0.5, the music drops to 0.4 for the
            // clip's length and then returns to 0.8. Stopping earlier coroutines cancels any
            // pending restore, so the most recent ducking effect decides when the volume comes
            // back.
            if (decreaseMusicRate < 1.0f)
            {
                AudioSourceMainMusic.volume = mMuiscVolume * decreaseMusicRate;
                StopAllCoroutines();
                StartCoroutine(ResetVolume(mClip.length));
            }

            // The first idle source is reused; its volume is already current because
            // SetEffectVolume updates every pooled source.
            for (int i = 0, imax = AudioSourceEffect.Count; i < imax; ++i)
            {
                AudioSource aus = AudioSourceEffect[i];
                if (!aus.isPlaying)
                {
                    aus.clip = mClip;
                    aus.Play();
                    return;
                }
            }

            // When no source is idle, a new one is added to this GameObject and kept in the pool.
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = mClip;
            audioSource.Play();
            audioSource.volume = mEffectVolume;
            AudioSourceEffect.Add(audioSource);
        }

        public void PlaySpeak(string vName)
        {
            if (mIsPause || string.IsNullOrEmpty(vName))
            {
                return;
            }
            AudioClip mClip = ResourceManager.Instance.LoadFromCache<AudioClip>("Sound/Speak/" + vName);
            if (mClip == null)
            {
                Debug.LogWarningFormat("[AudioManager] not found {0}", vName);
                return;
            }
            // Stopping first makes a new line of speech cut off the previous one instead of
            // overlapping it; speech uses the effect volume.
            AudioSourceNpcSpeak.Stop();
            AudioSourceNpcSpeak.clip = mClip;
            AudioSourceNpcSpeak.Play();
            AudioSourceNpcSpeak.volume = mEffectVolume;
        }

        // 音效暂停
        public void PauseEffect()
        {
            for (int i = 0, imax = AudioSourceEffect.Count; i < imax; ++i)
                AudioSourceEffect[i].Pause();
        }

        public void UnPauseEffect()
        {
            for (int i = 0, imax = AudioSourceEffect.Count; i < imax; ++i)
                AudioSourceEffect[i].UnPause();
        }

        // 设置音效音量
        public void SetEffectVolume(float vValue = 1.0f)
        {
            PlayerPrefs.SetFloat("EffectVolume", vValue);
            PlayerPrefs.Save();
            mEffectVolume = vValue;
            // Only pooled effect sources change here; the speech source takes the new value on its
            // next PlaySpeak.
            for (int i = 0, imax = AudioSourceEffect.Count; i < imax; ++i)
                AudioSourceEffect[i].volume = mEffectVolume;
        }

        // 暂停播放音效
        public void Pause()
        {
            // Effects requested while the flag is set are dropped, not queued.
            mIsPause = true;
            PauseMusic();
            PauseEffect();
        }

        // 继续播放音效
        public void UnPause()
        {
            mIsPause = false;
            UnPauseMusic();
            UnPauseEffect();
        }

        // 设置游戏音量大小
        public void SetVolume(float vValue = 1.0f)
        {
            SetEffectVolume(vValue);
            SetMusicVolume(vValue);
        }
    }
}
