/*
 * A side tile for one daily event. setIconType picks its icon, OnClick opens the matching reward
 * popup or starts a timed drone challenge, and Update times that challenge and pays crystals when
 * it ends. Awake registers the tile with InfoSideController.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyEvent : MonoBehaviour
{
    /// <summary>
    /// Values start at 1 so that the value minus one indexes m_tagImages; None has no image.
    /// </summary>
    public enum DailyEventType
    {
        None = 0,
        DailyDiamond = 1,
        DailyReward,
        DailyChallenge,
        DailyAD,
    }
    [SerializeField]
    Image m_Image;

    [SerializeField]
    UIImageList m_tagImages;

    RectTransform m_rectTransform;

    [SerializeField]
    Text m_timer;

    float time = 0;
    bool begin = false;
    public DailyEventType type;
    // Use this for initialization
    void Awake()
    {
        BlSingleton<InfoSideController>.Instance.Add(gameObject);
        m_rectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        if(begin)
        {
            if(!BlSingletonMonoBehaviourObject<DroneManager>.Instance.IsChallenging)
            {
                begin = false;
                // The reward shrinks over time: 11 minus the whole seconds taken, kept within 1 to
                // 10 crystals. For example, 3.4 seconds gives 8, 0.5 gives 11 clamped to 10, and
                // 15 gives 1.
                int count = 11 - (int)time;
                count = Mathf.Clamp(count, 1, 10);
                if(BlSingletonMonoBehaviourObject<DroneManager>.Instance.ChallengeLeftTime <= 0.2)
                {
                    m_timer.text = "20";
                }
                // Clearing hasDailyChallenge and saving before the popup means the
                // RemoveUIDailyEvent call from its button will not bring this event back.
                BlSingleton<GameSaveDataManager>.Instance.resource.crystal.Add(GameSaveDataCrystal.CrystalSource.InPlay, count);
                BlSingleton<GameSaveDataManager>.Instance.systemInfo.hasDailyChallenge = false;
                BlSingleton<GameSaveDataManager>.Instance.FileSave();
                UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("challengeTitle"), String.Format(BlSingleton<StringDataTable>.Instance.Get("challengeEndContext"), time, count),
                                                    BlSingleton<StringDataTable>.Instance.Get("challengeEnd"), delegate() {
													BlSingleton<OfflineController>.Instance.RemoveUIDailyEvent();
												}); 
            }
            else
            {
                time += Time.deltaTime;
                m_timer.text = string.Format("{0:F2}", time);
            }
        }
    }

    public void setIconType(DailyEventType type)
    {
        this.type = type;
        m_Image.sprite = m_tagImages.Images[(int)type - 1];
    }

    public void OnClick()
    {
        Debug.Log("UIDailyEvent click");
        if(type == DailyEventType.DailyDiamond)
        {
            UIPopupManager.CreateDailyReward(type);
        }
        else if(type == DailyEventType.DailyReward)
        {
            UIPopupManager.CreateLoginReward();
        }
        else if(type == DailyEventType.DailyChallenge)
        {
            // A second click while the challenge is running does nothing; confirming resets the
            // timer and starts the drone challenge.
            if(!begin)
            {
									UIPopupManager.CreateOneButtonPopup(BlSingleton<StringDataTable>.Instance.Get("challengeTitle"),
																		BlSingleton<StringDataTable>.Instance.Get("challengeContext"),
																		BlSingleton<StringDataTable>.Instance.Get("challengeBegin"),
																		delegate() {
																			begin = true;
																			time = 0;
																BlSingletonMonoBehaviourObject<DroneManager>.Instance.BeginChallenge();
																	});
            }
        }
    }
}
