/*
 * Holds a list of typed checks, each with an untyped argument array. Fulfills() passes only when
 * every check passes, so an empty list always passes. Each check reads live state from the save
 * data, the current scene's hero, zombie and background managers, the UI layer controller or the
 * event board. Arguments are cast by position, so the order and boxed types given to AddCondition
 * must match what the case reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialSubStepCondition
{
    public enum Type
    {
        CompleteTutorial,                 // 튜토리얼을 완료한 경우
        NotCompletedTutorial,
        HeroUpgradePossible,                // 특정 히어로 업그레이드 가능 한지?
        EnterWave,                          // 특정 웨이브에 진입한 경우
        SkillTimeElapsed,                  // 특정 시간 경과
        EndOfSkillEffect,                  // 스킬 컷씬 끝나는 시점
        SkillRemainingCoolTimeRate,        // 스킬 남은 시간 비율
        EndOfItemEffect,                   // 아이템 컷씬 끝나는 시점
        GNB_Select,                          // GNB 메뉴 중에서 특정 메뉴 선택.
        SubMenu_Upgrade,                    // gnb 메뉴별 서브 메뉴에서 특정 업그레이드 확인.
        SubMenu_Closed,                     //서브 메뉴가 닫혔을 때
        EnzymeIsOver,                     //효소가 특정 양 이상 쌓일 때
        AllZombiesGenerated,                //모든 좀비가 생성됨
        SceneChangeAnimationFinished,       //씬 전환 애니메이션의 끝남 체크
        HeroSkillState,                     // 히어로가 특정 스킬 상태인지.
        BossFailed,                       //보스 실패
        BossCleared,                      //보스 클리어
        BossFleeStateContinuousWaveCount, // 보스 연속 실패 횟수.
        MaximumStageCondition,
        EnableHeroSkill,
    }

    /// <summary>
    /// Pairs a check type with the argument array passed to AddCondition.
    /// </summary>
    private class Condition
    {
        public Type type;
        public object[] values;
    }

    private List<Condition> conditionList = new List<Condition>();

    /// <summary>
    /// Thanks to params, a call such as AddCondition(Type.EnzymeIsOver, 500.0) stores a one-element
    /// array.
    /// </summary>
    public void AddCondition(Type type, params object[] values)
    {
        Condition condition = new Condition();
        condition.type = type;
        condition.values = values;
        conditionList.Add(condition);
    }

    public bool Fulfills()
    {
        int count = conditionList.Count;
        for (int i = 0; i < count; i++)
        {
            // Stops at the first failing check, so the checks after it are not evaluated on this
            // pass.
            if (Fulfills(conditionList[i]) == false)
            {
                return false;
            }
        }
        return true;
    }

    private bool Fulfills(Condition condition)
    {
        switch (condition.type)
        {
            // values[0] is the TutorialIdentifier that must already be complete in the save data.
            case Type.CompleteTutorial:
                {
                    if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete((TutorialIdentifier)condition.values[0]) == true)
                    {
                        return true;
                    }
                }
                break;
            case Type.NotCompletedTutorial:
                {
                    // values[0] is a count, values[1] is "or" or "and", and the identifiers start
                    // at values[2]. For {2, "or", A, B}, the check passes when A or B is
                    // incomplete. For {2, "and", A, B}, it passes only when neither is complete.
                    // Any other mode string fails.
                    if (((string)condition.values[1]).Equals("or") == true)
                    {
                        int conditionCount = (int)condition.values[0];
                        for (int i = 0; i < conditionCount; i++)
                        {
                            if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete((TutorialIdentifier)condition.values[2 + i]) == false)
                            {
                                return true;
                            }
                        }
                    }
                    else if (((string)condition.values[1]).Equals("and") == true)
                    {
                        // With a count of 0, "and" passes because nothing was found complete,
                        // while "or" fails.
                        bool result = true;
                        int conditionCount = (int)condition.values[0];
                        for (int i = 0; i < conditionCount; i++)
                        {
                            if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete((TutorialIdentifier)condition.values[2 + i]) == true)
                            {
                                result = false;
                                break;
                            }
                        }
                        if (result == true)
                        {
                            return true;
                        }
                    }
                }
                break;
            case Type.HeroUpgradePossible:
                break;
            case Type.EnterWave:
                {
                    // values[0] is the boss state, values[1] the tier and values[2] the wave. The
                    // next wave after that tier and wave is looked up before the boss state is
                    // compared.
                    ZombieDataTableWaveTierInfo nextWave = BlSingleton<ZombieDataTableStage>.Instance.GetNextWave((int)condition.values[1], (int)condition.values[2]);
                    if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState == (GameSaveDataStage.BossState)condition.values[0])
                    {
                        // Passes when the current tier is beyond the next wave's tier, or when it
                        // is the given tier and the current wave has reached the given wave. For
                        // {state, 3, 5}, tier 3 wave 5 passes and tier 3 wave 4 fails.
                        if (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > nextWave.tierIdentifier || (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier == (int)condition.values[1] && BlSingleton<GameSaveDataManager>.Instance.stage.currentWave >= (int)condition.values[2]))
                        {
                            return true;
                        }
                    }
                }
                break;
            case Type.SkillTimeElapsed:
                {
                    break;
                }
            case Type.EndOfSkillEffect:
                {
                    // Passes whenever the hero in values[0] is not using its skill, which includes
                    // before the skill has started.
                    if (TZSceneHelper.Scene().HeroManager_Get().Hero((HeroScriptData.Identifier)condition.values[0]).skill.state != HeroSkill.State.UsingSkill)
                    {
                        return true;
                    }
                }
                break;
            case Type.SkillRemainingCoolTimeRate:
                {
                    // Remaining cooldown from the save data divided by the hero's total cooldown.
                    // For example, 3 remaining of 10 gives 0.3.
                    float remainingCoolTimeRate = BlSingleton<GameSaveDataManager>.Instance.hero.Data((HeroScriptData.Identifier)condition.values[0]).skillRemainingCoolTime / TZSceneHelper.Scene().HeroManager_Get().Hero((HeroScriptData.Identifier)condition.values[0]).skill.CoolTimeTotal();
                    // values[1] must be a boxed float. The check also needs
                    // skillRemainingInfoReady to be false, the opposite of what EnableHeroSkill
                    // requires.
                    if (remainingCoolTimeRate <= (float)condition.values[1] && BlSingleton<GameSaveDataManager>.Instance.hero.Data((HeroScriptData.Identifier)condition.values[0]).skillRemainingInfoReady == false)
                    {
                        return true;
                    }
                }
                break;
            case Type.EndOfItemEffect:
                {
                    break;
                }
            case Type.GNB_Select:
                {
                    // values[0] is a GNBLayer and is compared as an int with the controller's
                    // current layer index.
                    if (BlSingleton<UILayerController>.Instance.LayerIndex == (int)(UILayerController.GNBLayer)condition.values[0])
                    {
                        return true;
                    }
                }
                break;
            case Type.SubMenu_Upgrade:
                break;
            case Type.SubMenu_Closed:
                {
                    // Passes when no UI layer is open at all.
                    if (!BlSingleton<UILayerController>.Instance.IsLayerOpened)
                    {
                        return true;
                    }
                }
                break;
            case Type.EnzymeIsOver:
                {

                    // The threshold must be a boxed double, because unboxing a boxed int here
                    // throws InvalidCastException. The comparison includes equality.
                    if (BlSingleton<GameSaveDataManager>.Instance.resource.enzyme >= (double)condition.values[0])
                    {
                        return true;
                    }
                }
                break;
            case Type.AllZombiesGenerated:
                {
                    bool isAllZombieGenerated = TZSceneHelper.Scene().ZombieManager_Get().waveManager.AllZombiesCreated();
                    if (isAllZombieGenerated)
                    {
                        //좀비가 모두 생성된 상황으로 해당 싸이클을 중단 후 넘어간다.
                        return true;
                    }
                }
                break;
            case Type.SceneChangeAnimationFinished:
                {
                    // Passes once the background manager is back in its NORMAL state.
                    if (TZSceneHelper.Scene().backgroundManager.state == BackgroundManager.State.NORMAL)
                    {
                        return true;
                    }
                }
                break;
            case Type.HeroSkillState:
                {
                    // values[0] is the hero and values[1] the HeroSkill.State to wait for.
                    HeroSkill.State state = (HeroSkill.State)condition.values[1];
                    if (TZSceneHelper.Scene().HeroManager_Get().Hero((HeroScriptData.Identifier)condition.values[0]).skill.state == state)
                    {
                        return true;
                    }
                }
                break;
            case Type.BossFailed:
                {
                    if (BlSingleton<GameSaveDataManager>.Instance.stage.bossState == GameSaveDataStage.BossState.Flee) //보스 도망
                    {
                        return true;
                    }
                    break;
                }
            case Type.BossCleared:
                {
                    // 보스 클리어 시점 확인
                    if (BlSingleton<TutorialExtensionGuideEtcUnit_EventBoard>.Instance.Exists(TutorialExtensionGuideEtcUnit_EventBoard.Event.ClearedBossStage))
                    {
                        return true;
                    }
                    break;
                }
            case Type.BossFleeStateContinuousWaveCount:
                {
                    // values[0] is the minimum number of consecutive waves spent in the flee
                    // state, and reaching it passes.
                    if(BlSingleton<GameSaveDataManager>.Instance.stage.fleeStateContinuousWaveCount >= (int)condition.values[0])
                    {
                        return true;
                    }
                    break;
                }
            // values[0] is a tutorial identifier and values[1] the highest tier. At or below that
            // tier the check passes. Above it, the check finishes that tutorial through
            // TutorialManager, which saves the completion, and then fails. It does this again on
            // every evaluation while the tier stays above the limit.
            case Type.MaximumStageCondition:
            {
                // 최대 스테이지 번호보다 클 경우 false 반환.
                if (BlSingleton<GameSaveDataManager>.Instance.stage.currentTier <= (int)condition.values[1])
                
                {
                    return true;
                }
                
                // 최대보다 클 경우 튜토리얼 종료.
                BlSingleton<TutorialManager>.Instance.SetState((TutorialIdentifier)condition.values[0], TutorialItem.State.Finished);

                // For this tutorial, the Jason hero's skill cursor is also re-enabled when the
                // tutorial ends this way.
                if ((TutorialIdentifier) condition.values[0] == TutorialIdentifier.GuideBattle_AmySkill)
                {
                    TZSceneHelper.Scene().HeroManager_Get().Hero(HeroScriptData.Identifier.Jason).skill.EnableSkillCursor();
                }
                break;
            }
            case Type.EnableHeroSkill:
                {
                    // Passes when the save data marks the hero's skill info as ready.
                    if(BlSingleton<GameSaveDataManager>.Instance.hero.Data((HeroScriptData.Identifier)condition.values[0]).skillRemainingInfoReady)
                    {
                        return true;
                    }
                    break;
                }
        }
        // Every path that does not return true ends here, including types whose case has no check.
        return false;
    }
}
