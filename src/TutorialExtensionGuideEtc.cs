/*
 * Keeps a list of guide tutorial units for the play scene, one for each guide that the save data
 * does not yet mark complete, and drives them every frame while the tutorial manager is active.
 * Reset rebuilds that list and registers a matching TutorialItem with the TutorialManager for each
 * guide it keeps. Update ticks every unit and switches the manager off once all of them report
 * Finished. Input and effect code asks UserActionValid, PreEffectValid and PreEffectValues, which
 * forward to the units. PrepareReset defers a rebuild: Update skips one processed frame and then
 * calls Reset before ticking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class TutorialExtensionGuideEtc : BlSingleton<TutorialExtensionGuideEtc>
{
    //. 변수들
    public bool skipFrame;
    public bool resetOnUpdate;

    /// <summary>
    /// Reset builds the units in a fixed order, and that order decides which unit answers first in
    /// UserActionValid, PreEffectValid and PreEffectValues.
    /// </summary>
    private List<TutorialExtensionGuideEtcUnitBase> tutorialList = new List<TutorialExtensionGuideEtcUnitBase>();
    //. 함수들
    void Awake()
    {
        this.Reset();
    }

    /// <summary>
    /// This only sets flags. The work happens in Update, and only while the manager is active and
    /// ScenePlay is the active scene, so a call made elsewhere waits until both hold. Update
    /// returns early on the frame that clears skipFrame, and the rebuild runs on the processed
    /// frame after that.
    /// </summary>
    public void PrepareReset()
    {
        this.skipFrame = true;
        this.resetOnUpdate = true;
    }

    private void Reset()
    {
        //. 리셋
        for ( Int32 i = 0, iMax = this.tutorialList.Count ; i < iMax ; ++i )
        {
            // Each old unit releases its finger controller before the list is cleared, so a
            // pointer shown by an old unit is released along with it.
            this.tutorialList[i].Release();
        }
        this.tutorialList.Clear();

        //. 가이드_생존자_센터
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideGNB_SURVIVORS ) == false )
        {
            // The TutorialItem is added before the unit is built because unit constructors run
            // SubStep_Initialize, which can already call SetState for this identifier. The same
            // pattern repeats for each guide below, and a guide that is already complete in the
            // save data gets neither an item nor a unit.
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.GuideGNB_SURVIVORS ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS() );
        }
        
        //. 가이드_전투_에이미_권능
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideBattle_AmySkill ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.GuideBattle_AmySkill ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideBattle_AmySkill() );
        }
        
        //. 가이드_GNB_금맥
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideGNB_GoldMine ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.GuideGNB_GoldMine ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideGNB_GoldMine() );
        }
        
        //. 가이드_GNB_연구
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideGNB_Lab ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.GuideGNB_Lab ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideGNB_Lab() );
        }

        //. 가이드_GNB_의수
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideGNB_Implant ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.GuideGNB_Implant ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideGNB_Implant() );
        }
        
        //. 가이드_전투_재도전버튼
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideBattle_RetryButton ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.GuideBattle_RetryButton ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideBattle_RetryButton() );
        }

        //. 가이드_GNB_생존자_레벨업
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideGNB_SURVIVORS_Levelup ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.GuideGNB_SURVIVORS_Levelup ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideGNB_SURVIVORS_Levelup() );
        }

        //. 가이드_GNB_아이템상점
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.GuideGNB_ItemShop ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.GuideGNB_ItemShop ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideGNB_ItemShop() );
        }
        
        //. 가이드_전투_보스
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.Guide_Battle_Boss ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.Guide_Battle_Boss ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideBattle_Boss() );
        }

        //. 가이드_전투_보스_성공
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.Guide_Battle_Boss_Success ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.Guide_Battle_Boss_Success ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Success() );
        }
        
        //. 가이드_전투_보스_재도전버튼
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.Guide_Battle_Boss_Retry ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.Guide_Battle_Boss_Retry ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry() );
        }
        
        //. 가이드_전투_보스_재도전버튼_성공
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.Guide_Battle_Boss_Retry_Success ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.Guide_Battle_Boss_Retry_Success ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Success() );
        }
        
        //. 가이드_전투_보스_재도전버튼_실패
        if ( BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete( TutorialIdentifier.Guide_Battle_Boss_Retry_Fail ) == false )
        {
            BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add( new TutorialItem( TutorialIdentifier.Guide_Battle_Boss_Retry_Fail ) );
            this.tutorialList.Add( new TutorialExtensionGuideEtcUnit_GuideBattle_Boss_Retry_Fail() );
        }
    }

    void Update()
    {
        // Nothing runs while the manager is inactive, and that includes a pending reset. Once
        // every unit has finished, this method switches the manager off itself further down.
        if ( BlSingleton<TutorialManager>.Instance.active == false )
        {
            return;
        }

        // Units are ticked only while the active scene is named ScenePlay. In any other scene, the
        // pending reset flags stay set.
        if ( SceneManager.GetActiveScene().name.Equals( "ScenePlay" ) == false )
        {
            return;
        }

        if ( this.skipFrame == true )
        {
            this.skipFrame = false;
            return;
        }

        if ( this.resetOnUpdate == true )
        {
            Reset();
            this.resetOnUpdate = false;
        }

        // This starts true, so an empty list counts as all clear and switches the manager off on
        // the first tick. For example, three units with one still Processing keep isAllClear false
        // and leave the manager active.
        Boolean isAllClear = true;
        for ( Int32 i = 0, iMax = this.tutorialList.Count ; i < iMax ; ++i )
        {
            TutorialExtensionGuideEtcUnitBase unit = this.tutorialList[i];
            // The unit is ticked before its state is read, so a unit that finishes during this
            // tick already counts as Finished here.
            unit.OnUpdate();
            if ( unit.State() != TutorialItem.State.Finished )
            {
                isAllClear = false;
            }
        }

        if ( isAllClear == true )
        {
            BlSingleton<TutorialManager>.Instance.active = false;
        }
    }

    public void WakeUp()
    {
        //. Empty
    }

    /// <summary>
    /// Returns false as soon as one Processing unit rejects the action, and later units are not
    /// asked. Units in any other state are ignored, and an empty list gives true. A unit that
    /// accepts the action advances its own state inside this call.
    /// </summary>
    public Boolean UserActionValid( TutorialSubStepUserAction.Type type, params System.Object[] values )
    {
        for ( Int32 i = 0, iMax = this.tutorialList.Count ; i < iMax ; ++i )
        {
            TutorialExtensionGuideEtcUnitBase unit = this.tutorialList[i];
            if ( unit.State() == TutorialItem.State.Processing && unit.UserActionValid( type, values ) == false )
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// True when any unit that is not yet Finished reports this pre-effect type as activated. The
    /// first match ends the search.
    /// </summary>
    public Boolean PreEffectValid( TutorialSubStepPreEffect.Type type, params System.Object[] values )
    {
        for ( Int32 i = 0, iMax = this.tutorialList.Count ; i < iMax ; ++i )
        {
            TutorialExtensionGuideEtcUnitBase unit = this.tutorialList[i];
            if ( unit.State() != TutorialItem.State.Finished && unit.PreEffectValid( type, values ) == true )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks the first unfinished unit that passes the same test as PreEffectValid and returns
    /// values from it, or null when no unit passes. The unit then takes the values of its first
    /// sub-step whose pre-effect is Valid for the type, which is a separate test from the one used
    /// to choose the unit.
    /// </summary>
    public System.Object[] PreEffectValues( TutorialSubStepPreEffect.Type type )
    {
        for ( Int32 i = 0, iMax = this.tutorialList.Count ; i < iMax ; ++i )
        {
            TutorialExtensionGuideEtcUnitBase unit = this.tutorialList[i];
            if ( unit.State() != TutorialItem.State.Finished && unit.PreEffectValid( type ) == true )
            {
                return unit.PreEffectValues( type );
            }
        }
        return null;
    }
}
