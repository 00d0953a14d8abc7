/*
 * Runs a fever mode that, during a boss wave, raises game speed by one step each time a barricade
 * is touched, up to a top level. Each step sets the global time scale from a per-level table,
 * retunes a looping heartbeat's pitch and starts a background image flicker. Update drives the
 * flicker as a state machine over timed color fades between two alpha levels. EndFeverMode
 * restores normal speed, stops the heartbeat and fades the image out before hiding it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeverModeController : BlMonoBehaviourObject {

	private	bool m_bFeverMode = false;
	private const int m_maxFeverLevel = 5;
	
	private int m_feverLevel = 0;
	
	/// <summary>
	/// Indexed by fever level: index 0 is normal speed (1) and 1 to 4 come from the data table, so
	/// the level must stay within 0 to 4.
	/// </summary>
	private float[] m_speedEachLevel;

	private float m_bonusEnzymeRate = 0f;

	public Image m_feverBackgroundImage;
	
	/// <summary>
	/// Peak flicker color, white at 0.65 alpha; the other flicker targets are copies of it with
	/// alpha 0.3 or 0.
	/// </summary>
	private Color m_maxFeverImageColor;

	private bool m_bImageAnimation = false;

	/// <summary>
	/// Elapsed time and length of the current color fade; their ratio is the fade progress.
	/// </summary>
	private float m_currentUpdateTime = 0f;
	private float m_updateTime = 1f;

	private enum ImageFlickerState{
		Enter,
		UpScale,
		DownScale,
		Exit,
		Finish
	}
	/// <summary>
	/// Starts at Finish so that the first Enter request is accepted.
	/// </summary>
	private ImageFlickerState m_updateImageState = ImageFlickerState.Finish;

	private Color m_updateStartImageColor;
	private Color m_updateEndImageColor;

	private BlAudioSource m_audioSource;

	void Awake(){
		m_speedEachLevel = new float[m_maxFeverLevel];
		m_speedEachLevel[0] = 1f;
		m_speedEachLevel[1] = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.FeverMode_Level1Speed).value;
		m_speedEachLevel[2] = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.FeverMode_Level2Speed).value;
		m_speedEachLevel[3] = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.FeverMode_Level3Speed).value;
		m_speedEachLevel[4] = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.FeverMode_Level4Speed).value;
		m_bonusEnzymeRate = (float)BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.FeverMode_BonusEnzyme).value;

		m_maxFeverImageColor = new Color(1f, 1f, 1f, 0.65f);
	}

	void Update(){

		if(m_bImageAnimation){
			// When a fade finishes, the state advances; UpScale and DownScale keep alternating
			// until Exit, which leads to Finish.
			if(BlUpdateTimer.UpdateTimer(m_updateTime, ref m_currentUpdateTime)){
				switch(m_updateImageState){
				case ImageFlickerState.Enter:
					ChangeImageState(ImageFlickerState.UpScale);
					break;
				case ImageFlickerState.Exit:
					ChangeImageState(ImageFlickerState.Finish);
					break;
				case ImageFlickerState.UpScale:
					ChangeImageState(ImageFlickerState.DownScale);
					break;
				case ImageFlickerState.DownScale:
					ChangeImageState(ImageFlickerState.UpScale);
					break;
				}
			}else{
				// Linear blend, e.g. 0.35 of 0.7 seconds gives fi 0.5, halfway between the start
				// and end colors.
				float fi = m_currentUpdateTime/m_updateTime;
				Color midColor = (m_updateEndImageColor-m_updateStartImageColor);
				
				m_feverBackgroundImage.color = m_updateStartImageColor+midColor*fi;
			}
		}
	}
	
	public float GetBonusEnzymeRate(){
		// Level 4 is the highest level StartFeverMode reaches, so the bonus applies only at full
		// fever.
		return m_feverLevel == 4 ? m_bonusEnzymeRate : 0;
	}

	public int GetFeverLevel(){
		return m_feverLevel;
	}

	public void TouchedBarricade(){

		// Barricade touches outside a boss wave have no effect.
		if(TZSceneHelper.Scene().ZombieManager_Get().waveManager.bossWave){
			StartFeverMode();
		}
	}

	public bool IsFeverMode(){
		return m_bFeverMode;
	}

	
	private void StartFeverMode(){
		
		m_bFeverMode = true;


		// At level 4 further touches only keep the flag set and change nothing else.
		if(m_feverLevel < 4){
			m_feverLevel ++;
			
			BlMonoBehaviourObjectManager.timeScale = m_speedEachLevel[m_feverLevel];
			


			// Keeps the fade's progress fraction while the fade shortens with speed, e.g. fi 0.5
			// with speed 2 gives 0.35 of 0.7 seconds.
			float fi = m_currentUpdateTime/m_updateTime;

			m_updateTime = 0.7f/m_speedEachLevel[m_feverLevel];

			m_currentUpdateTime = fi*m_updateTime;



			// Pitch relative to the top level, which gives 1; e.g. speed 1.5 with top speed 3
			// gives 2 / 3.5, about 0.57.
			float pitch = (0.5f+m_speedEachLevel[m_feverLevel])/(0.5f+m_speedEachLevel[m_speedEachLevel.Length-1]);

			if(!BlSoundManager.Instance.IsPlaying("heartbeat-05_edited.wav"))
			{
				int audioIndex = BlSingleton<TZSoundManager>.Instance.Play(BlAudioSource.Type.Effect, (int)EffectSoundEnum.HEART_BEAT, "heartbeat-05_edited.wav", true, pitch);			
				m_audioSource = BlSoundManager.Instance.GetAudioSource(audioIndex);
			}
			else if(m_audioSource != null)
				m_audioSource.pitch = pitch;

			// Ignored if the image is already fading in or flickering.
			ChangeImageState(ImageFlickerState.Enter);
		}
	}

	public void EndFeverMode(){
		m_bFeverMode = false;
		m_feverLevel = 0;

		// Level 0 maps to speed 1, the normal time scale.
		BlMonoBehaviourObjectManager.timeScale = m_speedEachLevel[m_feverLevel];
		m_updateTime = 0.7f;
		m_audioSource = null;
		BlSoundManager.Instance.Stop("heartbeat-05_edited.wav");
		// Fades to alpha 0; when that fade ends, Update moves to Finish, which hides the image.
		ChangeImageState(ImageFlickerState.Exit);
	}
	
	private void ChangeImageState(ImageFlickerState state){
		switch(state){
		case ImageFlickerState.Enter:
			// Starts from the image's current color, so an Exit fade cut short blends smoothly
			// back in.
			if(m_updateImageState == ImageFlickerState.Exit || m_updateImageState == ImageFlickerState.Finish){
				m_feverBackgroundImage.gameObject.SetActive(true);
				m_updateStartImageColor = m_feverBackgroundImage.color;
				
				Color targetColor = m_maxFeverImageColor;
				targetColor.a = 0.3f;
				m_updateEndImageColor = targetColor;
				
				m_currentUpdateTime = 0f;
				m_bImageAnimation = true;
				m_updateImageState = state;
			}
			break;
		case ImageFlickerState.Exit:
			
			Color previousColor = m_maxFeverImageColor;
			previousColor.a = 0f;
			m_updateStartImageColor = m_feverBackgroundImage.color;
			m_updateEndImageColor = previousColor;
			
			m_currentUpdateTime = 0f;
			m_updateImageState = state;
			
			break;
		// Snaps to alpha 0.3 and fades up to the 0.65 peak.
		case ImageFlickerState.UpScale:
			Color upperColor = m_maxFeverImageColor;
			
			m_updateEndImageColor = upperColor;
			upperColor.a = 0.3f;
			
			m_feverBackgroundImage.color = upperColor;
			m_updateStartImageColor = m_feverBackgroundImage.color;
			m_updateImageState = state;
			break;
		// Snaps to the 0.65 peak and fades down to alpha 0.3.
		case ImageFlickerState.DownScale:
			Color lowerColor = m_maxFeverImageColor;
			m_feverBackgroundImage.color = lowerColor;
			m_updateStartImageColor = m_feverBackgroundImage.color;
			lowerColor.a = 0.3f;
			m_updateEndImageColor = lowerColor;
			m_updateImageState = state;
			break;
		case ImageFlickerState.Finish:
			m_bImageAnimation = false;
			m_feverBackgroundImage.gameObject.SetActive(false);
			m_updateImageState = state;
			break;
		}
	}
}
