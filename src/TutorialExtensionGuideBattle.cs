/*
 * Runs the first-battle guide as a tutorial item with a fixed chain of steps: a one-second fade
 * from black, eight guide texts that float upward, then the new-level animation. Update advances
 * the current step each frame, starting the next one when the current step clears
 * processingSubTutorialItem, and switches TutorialManager off when no steps remain. Taps feed an
 * acceleration value that the text objects read to rise faster. The top and bottom HUD elements
 * are moved off screen while the guide runs and moved back when it finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialExtensionGuideBattle : BlSingleton<TutorialExtensionGuideBattle>
{
    /// <summary>
    /// Seconds spent in the current step; reset each time a new step starts.
    /// </summary>
    private float playTime;
    private TutorialItem battleTutorialItem;
    private TutorialItem processingSubTutorialItem;
    private BlCanvasPainterController canvasPainter;

    private List<TutorialExtensionGuideBattleTextObjectController> textControllerList = new List<TutorialExtensionGuideBattleTextObjectController>();
    private TutorialExtensionGuideBattleTextObjectController currentTextController;

    public bool initialized;
    public bool skipFrame;
    public bool resetOnUpdate;
    private bool physicsInitialized;
    /// <summary>
    /// Read by the text objects, which rise at moveSpeed + accel screen units per second.
    /// </summary>
    public float moveSpeed;
    public float accel;
    public Vector2 textMoveBeginPosition;
    /// <summary>
    /// The defaults for gravity and increaseAccelPerTap are replaced by values derived from
    /// moveSpeed the first time Update sets up the motion.
    /// </summary>
    public float gravity = -100f;
    public float increaseAccelPerTap = 100f;
    public float textBeginPosFactor = 2.5f;
    public float tapAccelFactor = 1.5f;
    public float totalMoveTime = 7f;
    
    /// <summary>
    /// Text and outline start fully transparent; the text objects set their opacity each frame from
    /// their height.
    /// </summary>
    public Color textColor = new Color(1f, 1f, 1f, 0f);
    public Color outlineColor = new Color(0f, 0f, 0f, 0f);
    public int fontSize = 34;
    public float deAcelFactor = 0.05f;
    public float startIncreaseAlpha = 0.3f;
    public float startDecreaseAlpha = 0.6f;

   
    private bool guiComponentMoved;

    /// <summary>
    /// The guide is skipped when already complete, and marked complete without running when the
    /// saved stage is past wave 1 or tier 1, so only a fresh start builds the steps.
    /// </summary>
    private void Awake()
    {
        canvasPainter = null;

        if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == true)
        {
            return;
        }
        if ((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentWave > 1 ||
            (int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier > 1)
        {
            BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle, true);
            return;
        }
     
        Reset();
    }

    /// <summary>
    /// Makes the next Update return at once; the one after hides the HUD again and rebuilds the
    /// steps.
    /// </summary>
    public void PrepareReset()
    {
        skipFrame = true;
        resetOnUpdate = true;
        guiComponentMoved = false;
    }

    /// <summary>
    /// Each run adds a new top item to TutorialManager's list and then looks it up by identifier.
    /// The eight keys ride as extra data on the WaitingTap steps and are resolved through
    /// GuideDataTable when each step starts.
    /// </summary>
    private void Reset()
    {
        playTime = 0f;
        battleTutorialItem = null;
        processingSubTutorialItem = null;

        if (canvasPainter != null)
        {
            canvasPainter.Release();
            canvasPainter = null;
        }

        textControllerList.Clear();
        currentTextController = null;

        TutorialItem topTutorialItem = new TutorialItem(TutorialIdentifier.GuideBattle);

        TutorialItem fadeIn = new TutorialItem(TutorialIdentifier.GuideBattle_FadeIn);
        topTutorialItem.AddSubTutorialItem(fadeIn);

        string[] idList = new string[] { "tut002", "tut003", "tut004", "tut005", "tut006", "tut007", "tut008", "tut009" };
        for(int i = 0; i < idList.Length; ++i)
        {
            TutorialItem item = new TutorialItem(TutorialIdentifier.GuideBattle_WaitingTap, new object[] { idList[i] });
            topTutorialItem.AddSubTutorialItem(item);
        }

        TutorialItem nextWave = new TutorialItem(TutorialIdentifier.GuideBattle_NextWave);
        topTutorialItem.AddSubTutorialItem(nextWave);


        BlSingleton<TutorialManager>.Instance.totalTutorialItemList.Add(topTutorialItem);

        battleTutorialItem = BlSingleton<TutorialManager>.Instance.GetTutorialItem(TutorialIdentifier.GuideBattle);
        processingSubTutorialItem = null;
    }

    public void WakeUp()
    {

    }

    private void Start()
    {

    }

    public bool Valid()
    {
        if (BlSingleton<GameSaveDataManager>.Instance.tutorial.Complete(TutorialIdentifier.GuideBattle) == true)
        {
            return false;
        }

        return true;
    }
    private void Update()
    {
        if (BlSingleton<TutorialManager>.Instance.active == false)
        {
            return;
        }
        if (BlSingleton<TutorialExtensionGuideBattle>.Instance.Valid() == false)
        {
            return;
        }
        if (SceneManager.GetActiveScene().name.Equals("ScenePlay") == false)
        {
            return;
        }
       
        // After PrepareReset one frame passes untouched before the HUD is hidden and the steps
        // rebuilt.
        if(skipFrame == true)
        {
            skipFrame = false;
            return;
        }
        if(guiComponentMoved == false)
        {
            GUIComponent_Hide();
        }
      
        
        if(resetOnUpdate == true)
        {
            Reset();
            resetOnUpdate = false;
        }

        // Runs once per instance, since neither Reset nor PrepareReset clears the flag. The text
        // start point sits above the first hero, and moveSpeed spreads the rise to the screen top
        // over totalMoveTime. For a start at y 300 with the screen top at 1000, moveSpeed is 700 /
        // 7 = 100, gravity is -50 and each pressed frame adds 150.
        if(physicsInitialized == false)
        {
            physicsInitialized = true;
            textMoveBeginPosition = TZSceneHelper.Scene().HeroManager_Get().Hero(0).PositionInMainCamera().ToVector2().MoveY(textBeginPosFactor).ToScreenCoordinatePosition();
            moveSpeed = (BlDeviceInfo.ScreenRectScreenCoordinate().Top() - textMoveBeginPosition.y) / totalMoveTime;
            gravity = -1f * moveSpeed * 0.5f;
            increaseAccelPerTap = moveSpeed * tapAccelFactor;
        }


        
        // accel grows by a full step on every frame with a pressed input and shrinks by 5 percent
        // of a step otherwise. It is capped at twice moveSpeed, then loses gravity scaled by frame
        // time and never drops below zero. The rise speed therefore stays between moveSpeed and
        // just under three times moveSpeed.
        if(BlSingleton<BlInputManager>.Instance.Valid() == true)
        {
            List<BlInputUnit> pressedInput = BlSingleton<BlInputManager>.Instance.ValidUnitList(BlInputUnit.State.Pressed);
            if(pressedInput.Count > 0)
            {
                accel += increaseAccelPerTap;
            }
            else
            {    
                accel -= increaseAccelPerTap * deAcelFactor;
            }
            if(accel >= moveSpeed * 2f)
            {
                accel = moveSpeed * 2f;
            }
            accel += gravity * BlMonoBehaviourObjectManager.deltaTime;
            if(accel < 0f)
            {
                accel = 0f;
            }

            // Ring tap effects appear at each pressed point only while a guide text step is
            // active.
            if(processingSubTutorialItem != null && processingSubTutorialItem.tutorialIdentifier == TutorialIdentifier.GuideBattle_WaitingTap)
            {
                var count = pressedInput.Count;
                for(var i = 0; i < count; ++i)
                {
                    TapEffectController tapEffectController = BlSingleton<TapEffectManager>.Instance.Request(TapEffectController.Type.Ring);
                    tapEffectController.transform.position = pressedInput[i].RecordCurrent().PositionWorldCoordinate();
                }
            }
        }


        // Once the last step has been consumed, turning the manager off makes later Updates return
        // at their first check.
        if(null == processingSubTutorialItem)
        {
            battleTutorialItem.PrepareNextSubItem();
            processingSubTutorialItem = battleTutorialItem.CurrentProcessingSubItem();
            if(null == processingSubTutorialItem)
            {
                BlSingleton<TutorialManager>.Instance.active = false;
                return;
            }

            playTime = 0f;
        }

        playTime += BlMonoBehaviourObjectManager.deltaTime;
        if(null != processingSubTutorialItem)
        {
            switch(processingSubTutorialItem.tutorialIdentifier)
            {
                // The first frame of the fade creates a black full-screen overlay; later frames
                // lower its opacity linearly, reaching zero after one second, when the overlay is
                // released and the step ends.
                case TutorialIdentifier.GuideBattle_FadeIn:
                    {
                        if(processingSubTutorialItem.state == TutorialItem.State.Prepared)
                        {
                            canvasPainter = BlCanvasPainterController.Create();
                            canvasPainter.SetRectScreen();
                            canvasPainter.SetColor(0f, 0f, 0f, 1f);
                            processingSubTutorialItem.State_Set(TutorialItem.State.Processing);
                        }
                        else
                        {
                            canvasPainter.SetOpacity(1f - playTime / 1f);
                        }

                        if(playTime >= 1f)
                        {
                            canvasPainter.Release();
                            canvasPainter = null;

                            processingSubTutorialItem = null;
                        }
                    }
                    break;

                // A step creates its text on its first frame and ends once that text has passed 70
                // percent of screen height, so the next text starts while the previous one is
                // still rising.
                case TutorialIdentifier.GuideBattle_WaitingTap:
                    {
                        if(processingSubTutorialItem.state == TutorialItem.State.Prepared)
                        {
                            processingSubTutorialItem.State_Set(TutorialItem.State.Processing);
                            currentTextController = TutorialExtensionGuideBattleTextObjectController.Create(BlSingleton<GuideDataTable>.Instance.Get((string)processingSubTutorialItem.additionalData[0]));
                            textControllerList.Add(currentTextController);
                        }
                        else if(processingSubTutorialItem.state == TutorialItem.State.Processing)
                        {
                            if(currentTextController.nextTextGenetationAuthorized == true)
                            {
                                processingSubTutorialItem = null;
                            }
                        }
                    }
                    break;

                // Waits until every text has been released, then starts the new-level animation
                // for the saved tier. Once the background reports the open state, the step and the
                // whole guide are marked finished and the HUD is moved back.
                case TutorialIdentifier.GuideBattle_NextWave:
                    {
                        if(processingSubTutorialItem.state == TutorialItem.State.Prepared)
                        {
                            if(textControllerList.Count == 0)
                            {
                                processingSubTutorialItem.State_Set(TutorialItem.State.Processing);
                                TZSceneHelper.Scene().backgroundManager.ShowNewLevelAnimation((int)BlSingleton<GameSaveDataManager>.Instance.stage.currentTier);
                            }
                        }
                        else
                        {
                            if(battleTutorialItem.state != TutorialItem.State.Finished)
                            {
                                if(TZSceneHelper.Scene().backgroundManager.state == BackgroundManager.State.ShowNewLevelAnimationOpen)
                                {
                                    processingSubTutorialItem.State_Set(TutorialItem.State.Finished);
                                    processingSubTutorialItem = null;
                                    battleTutorialItem.State_Set(TutorialItem.State.Finished);
                                    GUIComponent_Show();
                                }
                            }
                        }
                    }
                    break;
            }
        }


        // Finished texts are released and removed; stepping the index back keeps the element
        // shifted into place from being skipped.
        for(int i = 0; i < textControllerList.Count; ++i)
        {
            TutorialExtensionGuideBattleTextObjectController textController = textControllerList[i];

            if(textController.finished == true)
            {
                textController.Release();
                textControllerList.RemoveAt(i);
                --i;
            }
        }
    }

    private string[] GUIComponent_Top_NameList()
    {
        string[] guiComponentTopList = new string[] { "UI_Coin", "UI_Gold", "UI_Data", "ZombieWaveInfo" };
        return guiComponentTopList;
    }

    private string[] GUIComponent_Bottom_NameList()
    {
        string[] guiComponentBottomList = new string[] { "InfoBottomBackground", "InfoBottomTapDamage", "InfoBottomCDPS", "IconBackground", "GMB" };
        return guiComponentBottomList;
    }

    /// <summary>
    /// Moves the top elements up and the bottom elements down by the screen height; each name must
    /// exist in the scene. guiComponentMoved stops this from repeating until PrepareReset clears
    /// it.
    /// </summary>
    private void GUIComponent_Hide()
    {
        string[] guiComponentTopList = GUIComponent_Top_NameList();
        string[] guiComponentBottomList = GUIComponent_Bottom_NameList();

        for (int i = 0; i < guiComponentTopList.Length; ++i)
        {
            GameObject.Find(guiComponentTopList[i]).transform.localPosition = GameObject.Find(guiComponentTopList[i]).transform.localPosition.MoveY(Screen.height);
        }

        for (int i = 0; i < guiComponentBottomList.Length; ++i)
        {
            GameObject.Find(guiComponentBottomList[i]).transform.localPosition = GameObject.Find(guiComponentBottomList[i]).transform.localPosition.MoveY(-Screen.height);
        }
        guiComponentMoved = true;
    }

    /// <summary>
    /// Undoes GUIComponent_Hide with the same offsets, which only lands back in place if
    /// Screen.height has not changed in between.
    /// </summary>
    private void GUIComponent_Show()
    {
        string[] guiComponentTopList = GUIComponent_Top_NameList();
        string[] guiComponentBottomList = GUIComponent_Bottom_NameList();

        for (int i = 0; i < guiComponentTopList.Length; ++i)
        {
            GameObject.Find(guiComponentTopList[i]).transform.localPosition = GameObject.Find(guiComponentTopList[i]).transform.localPosition.MoveY(-Screen.height);
        }

        for (int i = 0; i < guiComponentBottomList.Length; ++i)
        {
            GameObject.Find(guiComponentBottomList[i]).transform.localPosition = GameObject.Find(guiComponentBottomList[i]).transform.localPosition.MoveY(Screen.height);
        }
    }
}
