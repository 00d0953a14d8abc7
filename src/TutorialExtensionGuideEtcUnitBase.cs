/*
 * Base for one guide tutorial: a list of sub-steps that a subclass fills in SubStep_Initialize,
 * walked one at a time by a state machine whose state is kept in the TutorialManager under this
 * unit's identifier. On each tick, a Waiting unit checks the current sub-step's condition; when it
 * holds, the unit runs the sub-step's results, moves to Processing and creates a finger pointer
 * from the subclass's position, angle and sibling order. A Processing unit waits for the
 * sub-step's user action, then closes the popup, returns to Waiting on the next index and releases
 * the pointer. Past the last sub-step the unit becomes Finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;



public abstract class TutorialExtensionGuideEtcUnitBase
{
    /// <summary>
    /// Holds -1 until the first Waiting tick, then the sub-step in play. Reaching subStepList.Count
    /// marks the end. Subclasses read it to place the pointer for a particular step.
    /// </summary>
    public Int32                                    subStepCurrentIndex { get; private set; }
    protected TutorialIdentifier                    identifier;
    protected TutorialExtensionGuideFingerController fingerController;
    protected List<TutorialSubStep>                 subStepList = new List<TutorialSubStep>();

    protected abstract Vector2 FingerControllerPosition();
    protected abstract Single FingerSpriteRotationAngle();
    protected abstract Int32 FingerSpriteSiblingOrderInCanvas();

    /// <summary>
    /// identifier is assigned before SubStep_Initialize because subclasses pass it to each
    /// TutorialSubStep and to SetState. The index is set to -1 afterwards to mark that no step has
    /// started.
    /// </summary>
    public TutorialExtensionGuideEtcUnitBase( TutorialIdentifier identifier )
    {
        this.identifier         = identifier;
        
        this.SubStep_Initialize();
        this.subStepCurrentIndex = -1;
    }

    /// <summary>
    /// Called on every Processing tick while a pointer exists, so a subclass can move the pointer
    /// after it is created.
    /// </summary>
    protected virtual void UpdateFingerPosition()
    {
        //. Empty
    }

    protected virtual void SubStep_Initialize()
    {
        //. Empty
    }

    public void Release()
    {
        //. 핑커 컨트롤러 파괴
        if ( this.fingerController != null)
        {
            this.fingerController.Release();
            this.fingerController = null;
        }
    }

    /// <summary>
    /// Precondition: the unit is Processing, which is the only state in which subStepCurrentIndex
    /// is guaranteed to lie between 0 and Count - 1 for this lookup. A match runs UpdateState at
    /// once, so the step can close within the same call.
    /// </summary>
    public Boolean UserActionValid( TutorialSubStepUserAction.Type type, params System.Object[] values )
    {
        if ( this.subStepList[this.subStepCurrentIndex].userAction.Valid( type, values ) )
        {
            this.UpdateState();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Searches every sub-step, not just the current one, because all pre-effects are activated on
    /// first entry and each is deactivated only when its own sub-step starts.
    /// </summary>
    public Boolean PreEffectValid( TutorialSubStepPreEffect.Type type, params System.Object[] values )
    {
        for ( Int32 i = 0, iMax = this.subStepList.Count ; i < iMax ; ++i )
        {
            if ( this.subStepList[i].preEffect.Activated( type ) )
            {
                return true;
            }
        }
        return false;
    }

    public System.Object[] PreEffectValues( TutorialSubStepPreEffect.Type type )
    {
        for ( Int32 i = 0, iMax = this.subStepList.Count ; i < iMax ; ++i )
        {
            if ( this.subStepList[i].preEffect.Valid( type ) )
            {
                return this.subStepList[i].preEffect.Values( type );
            }
        }
        return null;
    }

    public void OnUpdate()
    {
        UpdateState();
    }

    private void UpdateState()
    {
        // Example with two sub-steps: at index -1, a Waiting tick activates all pre-effects and
        // sets the index to 0. When the condition holds, the unit goes to Processing, and a valid
        // action gives Waiting at 1. The same sequence gives Waiting at 2, and the next tick sees
        // 2 >= 2 and sets Finished.
        switch ( this.State() )
        {
            case TutorialItem.State.Finished:
            {
                //. Empty
                return;
            }

            case TutorialItem.State.Waiting:
            {
                if ( this.subStepList.Count == 0 ) //. SubStep 없으면
                {
                    BlSingleton<TutorialManager>.Instance.SetState( this.identifier, TutorialItem.State.Finished );
                    return;
                }

                if ( this.subStepCurrentIndex >= this.subStepList.Count ) //. 현재 SubStep 인덱스가 인덱스 초과면
                {
                    BlSingleton<TutorialManager>.Instance.SetState( this.identifier, TutorialItem.State.Finished );
                    
                    if ( this.fingerController != null )
                    {
                        this.fingerController.Release();
                        this.fingerController = null;
                    }
                    
                    return;
                }

                if ( this.subStepCurrentIndex < 0 ) //. 첫 입장 일 때
                {
                    for ( Int32 i = 0, iMax = this.subStepList.Count ; i < iMax ; ++i ) //. PreEffect 활성화
                    {
                        this.subStepList[i].preEffect.Activate();
                    }
                    this.subStepCurrentIndex = 0;
                }

                TutorialSubStep subStep = this.subStepList[this.subStepCurrentIndex]; //. 현재 SubStep 가져옴
                // If the condition does not hold, nothing changes and the same sub-step is checked
                // again on the next tick.
                if ( subStep.condition.Fulfills() == true ) //. 진입 조건 들어맞으면
                {
                    //. Result 수행
                    subStep.result.Activate();
                    
                    //. PreEffect 비활성화
                    subStep.preEffect.Deactivate();

                    //. Processing 으로 전이
                    BlSingleton<TutorialManager>.Instance.SetState( this.identifier, TutorialItem.State.Processing );
                    
                    // The subclass values are read now, after the index already points at the
                    // starting sub-step, so they can depend on subStepCurrentIndex.
                    this.fingerController = TutorialExtensionGuideFingerController.Create
                                                                                  (
                                                                                      center: this.FingerControllerPosition(),
                                                                                      rotationAngle: this.FingerSpriteRotationAngle(),
                                                                                      siblingOrderInCanvas: this.FingerSpriteSiblingOrderInCanvas()
                                                                                  );
                }
                break;
            }
            
            case TutorialItem.State.Processing:
            {
                TutorialSubStep subStep = this.subStepList[this.subStepCurrentIndex]; //. 현재 SubStep 가져옴
                subStep.userAction.OnUpdate(); //. OnUpdate
                
                if ( this.fingerController != null )
                {
                    this.UpdateFingerPosition();
                }
                
                TutorialSubStep temp_subStep = this.subStepList[this.subStepCurrentIndex]; //. 현재 SubStep 가져옴
                if ( temp_subStep.userAction.EnteredValiedUserAction() == true ) //. 유효한 UserAction 입력 들어왔으면
                {
                    //. 튜토리얼 팝업 닫기
                    BlSingleton<TutorialPopupManager>.Instance.ClosePopup();
                    
                    //. 튜토리얼 매니저 상태값 변경
                    BlSingleton<TutorialManager>.Instance.SetState( this.identifier, TutorialItem.State.Waiting );
                    this.subStepCurrentIndex++;
                    
                    //. 핑커 컨트롤러 파괴
                    this.fingerController.Release();
                    this.fingerController = null;
                }
                break;
            }
        }
    }

    public TutorialItem.State State()
    {
        // The state is not stored in the unit, so a SetState for this identifier made anywhere,
        // including during initialization, shows up on the next read.
        return BlSingleton<TutorialManager>.Instance.GetState( this.identifier );
    }
}
