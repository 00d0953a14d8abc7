/*
 * Lets the player choose between the local and the cloud save by showing a summary of each next to
 * two buttons. Initialize stores both save and statistics blocks, wires each button to close the
 * popup and then run the caller's action, disables the button of a missing save, and fills the
 * texts. RefreshSaveDataContext decides whether the local save counts as played, which picks the
 * wording of the labels, the explanation and the buttons. RefreshSaveData builds each summary.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIPopupSynchronize : UIPopup
{
	[SerializeField]
	private UILayerButton m_clientButton;			//本地客户端存档按钮
	[SerializeField]
	private UILayerButton m_cloudButton;            //云端存档按钮
	[SerializeField]
	private Text m_explainText;						//说明

	[SerializeField]
	private UIDoubleText m_clientText;				//本地存档说明
	[SerializeField]
	private UIDoubleText m_cloudText;               //云端存档说明

	[SerializeField]
	private Text m_warningText;						//同步警告

	//存档数据
	GameSaveDataBlock	m_clientGameData;			//本地客户端存档数据
	StatisticsDataBlock m_clientStatisticsData;
	GameSaveDataBlock	m_cloudGameData;			//云端存档数据
	StatisticsDataBlock m_cloudStatisticsData;

	/// <summary>
	/// Shared by both summaries; RefreshSaveData clears it on entry, so each call returns text
	/// built only from its own arguments.
	/// </summary>
	StringBuilder m_strBuilder = new StringBuilder(); 

	protected override AnimationType OpenAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override AnimationType CloseAnimationType()
	{
		return AnimationType.Scale;
	}

	protected override void SetPopupTitleText(Text text)
	{
		text.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("cld001"));
	}

	protected override void OnFinishClosedAnimation()
	{
		Destroy(gameObject);
	}

	public void Initialize(GameSaveDataBlock clientGameData, GameSaveDataBlock cloudGameData, StatisticsDataBlock clientStatisticsData, StatisticsDataBlock cloudStatisticsData, UnityAction clientOnClick, UnityAction cloudOnClick)
	{
		m_clientGameData = clientGameData;
		m_cloudGameData = cloudGameData;
		m_clientStatisticsData = clientStatisticsData;
		m_cloudStatisticsData = cloudStatisticsData;

		// Close is added before the caller's action, and UnityEvent invokes listeners in the order
		// they were added, so the popup starts closing before the chosen save is applied.
		m_clientButton.UIButton.onClick.AddListener(Close);
		m_cloudButton.UIButton.onClick.AddListener(Close);
		m_clientButton.UIButton.onClick.AddListener(clientOnClick);
		m_cloudButton.UIButton.onClick.AddListener(cloudOnClick);

        // A missing save block makes its button non-interactable, so the player can only pick a
        // save that exists.
        if (m_clientGameData == null)
        {
			m_clientButton.SetButtonInteractable(false, true);
		}

		if (m_cloudGameData == null)
		{
			m_cloudButton.SetButtonInteractable(false, true);
		}

		RefreshSaveDataContext();
		RefreshWarningText();

	}

	//说明
	private void RefreshExplainText(string stringTableId)
    {
        m_explainText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get(stringTableId));
    }

	//同步警告
	private void RefreshWarningText()
	{
		m_warningText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, BlSingleton<StringDataTable>.Instance.Get("cld012"));
	}

	//存档数据
	private void RefreshSaveDataContext()
    {
		bool isPlay;
		// The local save counts as unplayed when either block is missing, or when it is still at
		// tier 1, wave 1 with no awakening recorded. Any progress past that start, such as
		// reaching wave 2, counts as played.
		if (m_clientGameData == null || m_clientStatisticsData == null || (m_clientGameData.stage.currentTier == 1 && m_clientGameData.stage.currentWave == 1 && m_clientStatisticsData.implantStatistics.totalAwakenCount == 0))
		{
			isPlay = false;
		} else {
            isPlay = true;
        }
		if (isPlay)
		{
			m_clientText.UIText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("cld003"));
			m_clientText.UISecondText.text = RefreshSaveData(m_clientGameData, m_clientStatisticsData);
		}
		else {
			//客户端没有数据
			m_clientText.gameObject.SetActive(false);
			// With the local summary hidden, the cloud summary is moved to its parent's origin to
			// take the freed space.
			m_cloudText.transform.localPosition = Vector3.zero;
		}
		if (isPlay)
		{
			m_cloudText.UIText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("cld004"));
		}
		else
		{
			m_cloudText.UIText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get("cld017"));
		}
		// The cloud details need both cloud blocks; otherwise the detail line is left empty while
		// the label still shows.
		if (m_cloudGameData != null && m_cloudStatisticsData != null)
		{
			m_cloudText.UISecondText.text = RefreshSaveData(m_cloudGameData, m_cloudStatisticsData);
		}
		else
		{
			m_cloudText.UISecondText.text = string.Empty;
		}

		if (!isPlay)
		{
			RefreshExplainText("cld002");
			RefreshButtonText("cld018", "cld017");
		}
		else
        {
			RefreshExplainText("cld016");
			RefreshButtonText("cld013", "cld014");
		}
	}

	/// <summary>
	/// Builds five lines: first save time, last play time, highest tier, biochips and crystals.
	/// Each line is a string-table label followed by the value in white rich-text colour, and the
	/// crystal line gets no trailing line break.
	/// </summary>
	private string RefreshSaveData(GameSaveDataBlock data, StatisticsDataBlock statisticsData)
    {
		m_strBuilder.Length = 0;

		//存档首次记录时间
		System.DateTime createTime = data.systemInfo.firstSaveTime.ToLocalTime();

		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld005"));
		m_strBuilder.Append("<color=#FFFFFFFF>");
		m_strBuilder.Append(createTime.Year);
		m_strBuilder.Append("/");
		m_strBuilder.Append(createTime.Month);
		m_strBuilder.Append("/");
		m_strBuilder.Append(createTime.Day);
		m_strBuilder.Append("  ");
		m_strBuilder.Append(string.Format("{0:00}", createTime.Hour));
		m_strBuilder.Append(":");
		m_strBuilder.Append(string.Format("{0:00}", createTime.Minute));
		m_strBuilder.Append("</color>");
		m_strBuilder.AppendLine();

		//存档上次保存时间
		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld006"));
		createTime = data.systemInfo.lastPlayTime.ToLocalTime();

		m_strBuilder.Append("<color=#FFFFFFFF>");
		m_strBuilder.Append(createTime.Year);
		m_strBuilder.Append("/");
		m_strBuilder.Append(createTime.Month);
		m_strBuilder.Append("/");
		m_strBuilder.Append(createTime.Day);
		m_strBuilder.Append("  ");
		m_strBuilder.Append(string.Format("{0:00}", createTime.Hour));
		m_strBuilder.Append(":");
		m_strBuilder.Append(string.Format("{0:00}", createTime.Minute));
		m_strBuilder.Append("</color>");
		m_strBuilder.AppendLine();

		// 最大Tier
		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld007"));
		m_strBuilder.Append("<color=#FFFFFFFF>");
		m_strBuilder.Append(statisticsData.battleSceneStatistics.totalMaxReachedTier);
		m_strBuilder.Append("</color>");
		m_strBuilder.AppendLine();

		//获得生物芯片
		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld008"));
		m_strBuilder.Append("<color=#FFFFFFFF>");
		m_strBuilder.Append(statisticsData.implantStatistics.totalAcquiredBiochip);
		m_strBuilder.Append("</color>");
		m_strBuilder.AppendLine();

		//获得结晶体
		m_strBuilder.AppendFormat("{0} : ", BlSingleton<StringDataTable>.Instance.Get("cld009"));
		m_strBuilder.Append("<color=#FFFFFFFF>");
		m_strBuilder.Append(statisticsData.itemStatistics.totalAcquiredCrystal);
		m_strBuilder.Append("</color>");

		LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, m_strBuilder);
		return m_strBuilder.ToString();
	}

	//按钮文字
	private void RefreshButtonText(string clientStringTableId, string cloudStringTableId)
	{
		// The first id labels the local-save button and the second labels the cloud button.
		m_clientButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get(clientStringTableId));
		m_cloudButton.ButtonText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_A, BlSingleton<StringDataTable>.Instance.Get(cloudStringTableId));
	}


}
