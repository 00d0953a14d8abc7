/*
 * Settings panel that toggles sound effects, music and push notifications. Awake picks the three
 * toggle widgets by child order. OnEnable applies the saved flags to the off icons and to the
 * sound or notification managers, and Start writes the localized button labels. Each click handler
 * flips the saved flag, relabels its button and then re-applies the flag. Clicks are ignored while
 * the inherited buttonInteractable flag is false. Elements of m_settingButtons run sound, music,
 * push, language, statistics.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
 
public class UISettingContext : UISettingInterface
{
    [SerializeField]
    private Text m_versionText = null;
    [SerializeField]
    private UILayerButton[] m_settingButtons = null;
    [SerializeField]
    private GameObject m_tempButtons = null;
 
    private UICheckBoxWithSubImage m_soundButton;
    private UICheckBoxWithSubImage m_musicButton;
    private UICheckBoxWithSubImage m_pushButton;
 
    private void Awake( )
    {
        // Relies on hierarchy order: the first three UICheckBoxWithSubImage components found must
        // be sound, music and push. With fewer than three, indexing throws an
        // IndexOutOfRangeException.
        UICheckBoxWithSubImage[] onOffButtons = GetComponentsInChildren<UICheckBoxWithSubImage>( );
        m_soundButton = onOffButtons[ 0 ];
        m_musicButton = onOffButtons[ 1 ];
        m_pushButton = onOffButtons[ 2 ];
    }
 
    void Start( )
    {
        RefreshButtonText( );
    }
 
    private void OnEnable( )
    {
        // Runs each time the panel is shown, so the icons and manager state follow the saved
        // settings even if they changed while it was hidden.
        InitOnOffButton( );
        RefreshVersionText( );
    }
 
    private void InitOnOffButton( )
    {
        SetSoundState( BlSingleton< GameSaveDataManager >.Instance.gnb_setting.soundPlay );
        SetMusicState( BlSingleton< GameSaveDataManager >.Instance.gnb_setting.musicPlay );
        SetPushState( BlSingleton< GameSaveDataManager >.Instance.gnb_setting.pushState );
    }
 
    private void SetSoundState( bool state )
    {
        // The off image is visible only while the flag is false. The same flag switches effect
        // playback on the sound manager.
        m_soundButton.audioOffImage.gameObject.SetActive( state == false );
        BlSoundManager.Instance.IsEnableEffectPlay = state;
    }
 
    private void SetMusicState( bool state )
    {
        m_musicButton.audioOffImage.gameObject.SetActive( state == false );
        BlSoundManager.Instance.IsEnableBGMPlay = state;
    }
 
    private void SetPushState( bool state )
    {
        m_pushButton.audioOffImage.gameObject.SetActive( state == false );
        // Unlike the audio toggles, this passes the state to the notification manager's device
        // registration on every apply, including the one from OnEnable.
        BlSingleton< TZNotification_Manager >.Instance.InitializeRegistDevice( state );
    }
 
    public void OnSoundOnOffButtonClicked( )
    {
        if( !buttonInteractable ) return;
 
        // XOR with true inverts the saved flag in place. The label refresh and the state apply
        // below both read the inverted value.
        BlSingleton< GameSaveDataManager >.Instance.gnb_setting.soundPlay ^= true;
 
        RefreshSoundButtonText( );
        SetSoundState( BlSingleton< GameSaveDataManager >.Instance.gnb_setting.soundPlay );
    }
 
    public void OnMusicOnOffButtonClicked( )
    {
        if (!buttonInteractable) return;
 
        BlSingleton< GameSaveDataManager >.Instance.gnb_setting.musicPlay ^= true;
 
        RefreshMusicButtonText( );
        SetMusicState( BlSingleton< GameSaveDataManager >.Instance.gnb_setting.musicPlay );
    }
 
    public void OnPushOnOffButtonClicked( )
    {
        if( !buttonInteractable ) return;
 
        BlSingleton< GameSaveDataManager >.Instance.gnb_setting.pushState ^= true;
 
        RefreshPushButtonText( );
        SetPushState( BlSingleton< GameSaveDataManager >.Instance.gnb_setting.pushState );
    }
 
    /// <summary>
    /// Text Update
    /// </summary>
    private void RefreshButtonText( )
    {
        RefreshSoundButtonText( );
        RefreshMusicButtonText( );
        RefreshPushButtonText( );
        RefreshLanguageButtonText( );
        RefreshStatisticsButtonText( );
    }
 
    private void RefreshSoundButtonText()
    {
        // The label shows the caption plus an on or off word taken from the saved flag, so after a
        // click it matches the new value.
        m_settingButtons[ 0 ].ButtonText.text = RefreshOptionButtonText( BlSingleton< GameSaveDataManager >.Instance.gnb_setting.soundPlay, BlSingleton< StringDataTable >.Instance.Get( "set002" ) );
    }
 
    private void RefreshMusicButtonText()
    {
        m_settingButtons[ 1 ].ButtonText.text = RefreshOptionButtonText( BlSingleton< GameSaveDataManager >.Instance.gnb_setting.musicPlay, BlSingleton< StringDataTable >.Instance.Get( "set003" ) );
    }
 
    private void RefreshPushButtonText()
    {
        m_settingButtons[ 2 ].ButtonText.text = RefreshOptionButtonText( BlSingleton< GameSaveDataManager >.Instance.gnb_setting.pushState, BlSingleton< StringDataTable >.Instance.Get( "set006" ) );
    }
 
    private void RefreshGuideButtonText( )
    {
    }
 
    private void RefreshLanguageButtonText()
    {
        // Language and statistics labels have no state part and show only their caption.
        m_settingButtons[ 3 ].ButtonText.text = LanguageFontSizeDataTable.SetFontSize( FontSizeType.Mid_B, BlSingleton< StringDataTable >.Instance.Get( "set008" ) );
    }
 
    private void RefreshStatisticsButtonText()
    {
        m_settingButtons[ 4 ].ButtonText.text = LanguageFontSizeDataTable.SetFontSize( FontSizeType.Mid_B, BlSingleton< StringDataTable >.Instance.Get( "set009" ) );
    }
 
    private void RefreshFacebookButtonText(bool status)
    {
    }
 
    /// <summary>
    /// Builds the caption, a space, then set004 when state is true or set005 when false, and
    /// applies Mid_B sizing to the whole string. For example, state false with caption S gives S, a
    /// space, then the set005 text.
    /// </summary>
    private string RefreshOptionButtonText(bool state, string frontText)
    {
        string retString = frontText + " ";
 
        if(state == true)
            retString += BlSingleton<StringDataTable>.Instance.Get("set004");
        else
            retString += BlSingleton<StringDataTable>.Instance.Get("set005");
 
        return LanguageFontSizeDataTable.SetFontSize(FontSizeType.Mid_B, retString);
    }
 
    /// <summary>
    /// Version Text
    /// </summary>
    private void RefreshVersionText()
    {
        // The version label is optional; without an assigned Text the method returns before
        // reading save data.
        if( m_versionText == null ) return;
 
        string userId;
 
        if( BlSingleton< GameSaveDataManager >.Instance.systemInfo.cloudUserID.Length == 0 )
            userId = "00000000";
        else
            userId = BlSingleton< GameSaveDataManager >.Instance.systemInfo.cloudUserID;
 
        // Shows the set012 caption, a colon and a space, then Application.version, the version
        // from the player settings.
        string tempString = string.Format( "{0}: {1}", BlSingleton< StringDataTable >.Instance.Get( "set012" ), Application.version );
 
        m_versionText.text = LanguageFontSizeDataTable.SetFontSize( FontSizeType.Mid_B, tempString );
    }
}
