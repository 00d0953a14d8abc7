/*
 * Settings layer that switches between child sub-panels by closing itself with a scale-down and
 * reopening on the chosen panel. A click records the next panel and starts the close. The Closed
 * event then either hides the layer or activates that panel and opens again. The Opened event
 * re-enables clicks on the layer and the active panel. The current panel index goes through the
 * level memory stream, so it is restored on level enter.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UISettingLayer : UILayer
{
    public enum ContextType
    {
        /// <summary>
        /// Each value other than None indexes both m_settingContexts and the title image list, so
        /// the child panel order and the image order must follow this enum.
        /// </summary>
        None = -1,
        Setting = 0,
        Langauge,
        Statistics,
        Facebook,
        Cheat,
    }


    public UIImageList m_titleImage;
    public Text m_titleText;

    /// <summary>
    /// Panel to show after the close animation. None makes the close end with the layer hidden.
    /// </summary>
    private ContextType m_nextContextUI = ContextType.None;
    private ContextType m_currentContextUI;
    private UISettingInterface[] m_settingContexts;
    /// <summary>
    /// Set in OnStart. Until then, ChangeContext returns without changing anything.
    /// </summary>
    private bool m_bIntiailize;
    private bool m_bButtonInteractable = true;

    public bool ButtonInteractable { get { return m_bButtonInteractable; } }
    public override UILayerController.GNBLayer GNBType()
    {
        return UILayerController.GNBLayer.Setting;
    }

    protected override SceneAnimation OpenAnimation()
    {
        return SceneAnimation.ScaleUp;
    }

    protected override SceneAnimation CloseAnimation()
    {
        return SceneAnimation.ScaleDown;
    }

    public override void OnLevelEnter(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();
        // Reads the index written by OnLevelExit, and the active panel then reads the rest of the
        // same stream.
        m_currentContextUI = (ContextType)memoryStream.ReadInt();
        ChangeContext(m_currentContextUI);

        m_settingContexts[(int)m_currentContextUI].OnLevelEnter(memoryStream);
    }

    public override void OnLevelExit(BlMemoryStream memoryStream)
    {
        memoryStream.SeekToBegin();
        // The index is written first and the panel appends after it, matching the read order in
        // OnLevelEnter.
        memoryStream.Write((int)m_currentContextUI);

        m_settingContexts[(int)m_currentContextUI].OnLevelExit(memoryStream);
    }

    protected override void OnAwake()
    {
        m_callBack += SettingCallBack;
        m_settingContexts = GetComponentsInChildren<UISettingInterface>();
    }

    protected override void OnStart()
    {
        m_bIntiailize = true;
        // Applies the panel index read earlier, now that switching is allowed.
        ChangeContext(m_currentContextUI);
    }

    protected void SettingCallBack(UILayer layer, EventLayer eventLayer)
    {
        switch (eventLayer)
        {
            case EventLayer.Closed:
                UpdateClose(m_nextContextUI);
                break;

            case EventLayer.Opened:
                // Clicks stay blocked from the switch until the open animation ends. ChangeContext
                // turned the panel's flag off, and this turns it back on.
                m_bButtonInteractable = true;
                m_settingContexts[(int)m_currentContextUI].buttonInteractable = true;
                break;
        }
    }

    protected override void Enable()
    {
        m_bButtonInteractable = true;

        // Re-showing the layer starts on the main panel, but only once OnStart has run.
        if(m_bIntiailize)
            ChangeContext(ContextType.Setting);
    }

    protected override void Disable()
    {
        // With the next target set to None, a later Closed event hides the layer.
        m_currentContextUI = ContextType.Setting;
        m_nextContextUI = ContextType.None;
    }

    public void OnCloseButtonClickedAtContext()
    {
        if( !m_bButtonInteractable ) return;

        ContextType backType = ContextType.Setting;

        // From Facebook the close returns to statistics. From every other panel it returns to
        // settings and resets the extra button image. From the main panel itself, UpdateClose then
        // hides the layer.
        if (m_currentContextUI == ContextType.Facebook)
            backType = ContextType.Statistics;
        else
            BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(1);


        OnButtonClicked(backType);
    }

    public void OnLangaugeClicked()
    {
        // Panel clicks are ignored while any layer animates, and the check happens before the
        // extra button image changes.
        if (BlSingleton<UILayerController>.Instance.IsLayerAnimating)
            return;

        BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(2);

        OnButtonClicked(ContextType.Langauge);
    }

    public void OnGuideClicked()
    {
    }

    public void OnStasticsClicked()
    {
        if (BlSingleton<UILayerController>.Instance.IsLayerAnimating)
            return;

        BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(2);

        OnButtonClicked(ContextType.Statistics);
    }

    public void OnCheatClicked()
    {
        if (BlSingleton<UILayerController>.Instance.IsLayerAnimating)
            return;

        BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(2);

        OnButtonClicked(ContextType.Cheat);
    }

    public void OnFacebookClicked()
    {
        if (BlSingleton<UILayerController>.Instance.IsLayerAnimating)
            return;

        BlSingleton<UILayerController>.Instance.GNBController.ChangeExtraButtonImage(2);

        OnButtonClicked(ContextType.Facebook);
    }

    private void OnButtonClicked(ContextType type)
    {
        if( !m_bButtonInteractable ) return;

        // Locks clicks until the Opened event, so repeated taps during the close animation are
        // dropped.
        m_bButtonInteractable = false;
        m_nextContextUI = type;

        CloseButtonClicked( );
    }

    private void UpdateClose(ContextType type)
    {
        switch (type)
        { 
            case ContextType.None:
                m_rectTransform.gameObject.SetActive(false);
                break;

            case ContextType.Setting:
                // Setting requested while already on Setting closes the layer. From any other
                // panel it returns to the main panel and reopens.
                if (m_currentContextUI == ContextType.Setting)
                {
                    m_rectTransform.gameObject.SetActive(false);
                }
                else
                {
                    ChangeContext(type);
                    Open();
                }
                break;

            case ContextType.Langauge:
            case ContextType.Statistics:
            case ContextType.Facebook:
            case ContextType.Cheat:
                ChangeContext(type);
                Open();
                break;
        }
    }

    private void ChangeContext(ContextType type)
    {
        if (!m_bIntiailize)
            return;

        m_currentContextUI = type;
        // Clearing the pending target means a Closed event with no new click hides the layer.
        m_nextContextUI = ContextType.None;

        // Every panel is deactivated first, so only the chosen one is active afterwards.
        for (int i = 0; i < m_settingContexts.Length; ++i)
        {
            if (m_settingContexts[i].gameObject.activeSelf)
                m_settingContexts[i].gameObject.SetActive(false);
        }

        RectTransform rectTransform = m_titleImage.GetComponent<RectTransform>();
        // Sizes the title image to the chosen sprite's rect. The main panel's title is then drawn
        // at 0.8 scale and the others at full scale.
        rectTransform.sizeDelta = m_titleImage.Images[(int)m_currentContextUI].rect.size;
        if (m_currentContextUI == ContextType.Setting)
            rectTransform.localScale = new Vector3(0.8f, 0.8f, 1f);
        else
            rectTransform.localScale = new Vector3(1f, 1f, 1f);

        m_titleImage.SetImage((int)m_currentContextUI);
        m_titleText.text = LanguageFontSizeDataTable.SetFontSize(FontSizeType.Big_A, BlSingleton<StringDataTable>.Instance.Get("settingTitle"));

        m_settingContexts[(int)m_currentContextUI].gameObject.SetActive(true);
        m_settingContexts[(int)m_currentContextUI].buttonInteractable = false;
    }
}
