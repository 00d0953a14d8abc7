/*
 * Spawns one hero per opened slot from heroPrefabList, places each under the hero camera, and
 * every frame turns taps and timed auto-attack effects into fire signals sent to all heroes. Start
 * must run first, because it builds heroControllerList, which every other method reads. Update
 * exits early while stopped, in a tutorial, or when scene input or object updates are invalid.
 * Otherwise it runs touch input, the two auto-attack timers, the DPS statistics and the weapon
 * effect update, in that order. Skill cool-time changes are written to each hero's save data
 * rather than to the controllers.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroManager : MonoBehaviour
{
  public float positionXMin = 0.1f;
  public float positionXMax = 0.9f;
  public float scale = 1f;
  public bool autoAttack = true;
  public float tapAttackTimeDuration = 1f;
  public GameObject shadowPrefab;
  public GameObject[] heroPrefabList;
  public GameObject currentShadow;
  public GameObject skillCoolTimePanelPrefab;
  public Color[] weaponDamageNumberColorList;
  /// <summary>
  /// Entry i is built from heroPrefabList[i] and gets identifier i + 1; the list stays null until
  /// Start runs GenerateHero.
  /// </summary>
  private List<HeroController> heroControllerList;
  private ScenePlayManager scenePlayManager;
  public bool stopUpdate;
  /// <summary>
  /// Seconds accumulated toward the next item-driven fire; any overshoot past the interval is
  /// carried into the next cycle.
  /// </summary>
  private float itemAutoAttackPlayTime;
  private float autoAttackPlayTime;
  /// <summary>
  /// Cached world position for the fire effect, derived from hero 0; firePosReady is cleared
  /// whenever a hero is created so the position is recomputed.
  /// </summary>
  private Vector3 firePos;
  private bool firePosReady;
  private WeaponEffectManager _weaponeEffectManager = new WeaponEffectManager();
  private BlCanvasPainterController[] painterControllerArray;

  public WeaponEffectManager weaponeEffectManager
  {
    get
    {
      return this._weaponeEffectManager;
    }
  }

  private void Start()
  {
    scenePlayManager = TZSceneHelper.Scene();
    GenerateHero();
    _weaponeEffectManager.Initialize();
    // Must follow GenerateHero, because the cool-time reduction walks the hero list that
    // GenerateHero creates.
    ReduceAllHeroSkillCoolTime(BlSingleton<OfflineController>.Instance.OfflineTimeSec);
  }

  public void ReturnMemory()
  {
    int count = this.heroControllerList.Count;
    for (int index = 0; index < count; ++index)
      this.heroControllerList[index].Prepare();
  }

  private void Update()
  {
    if (this.stopUpdate || BlSingleton<TutorialExtensionGuideBattle>.Instance.Valid() || (!this.scenePlayManager.BattleInputValid() || !BlSingleton<BlMonoBehaviourObjectManager>.Instance.UpdateValid()))
      return;
    // ProcessTouchInput runs first so ring effects appear even when a UI layer is open; heroes
    // fire only when no layer is open.
    if (ProcessTouchInput() && !BlSingleton<UILayerController>.Instance.IsLayerOpened)
    {
      BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetTappingCount(1.0);
      this.SendHeroesFireSignal();
    }
    this.ProcessAutoAttack();
    this.ProcessAutoAttackItem();
    this.UpdateDPSInStatistics();
    this._weaponeEffectManager.OnUpdate();
  }

  /// <summary>
  /// Any nonzero scroll value counts as one attack signal and shows the fire-and-ring effect at the
  /// world origin.
  /// </summary>
  private bool ProcessMouseWheelAttackSignal()
  {
    if (Input.GetAxis("Mouse ScrollWheel") == 0f)
      return false;
    BlSingleton<TapEffectManager>.Instance.Request(TapEffectController.Type.FireAndRing).tapTransform.position = Vector2.zero;
    return true;
  }

  private void ProcessAutoAttack()
  {
    if (!BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.AttackAutoTapping))
      return;
    // Worked example: with an interval of 0.25 and frames of 0.1 s, the timer reads 0.1, 0.2, then
    // 0.3, which fires and leaves 0.05 for the next cycle.
    this.autoAttackPlayTime += BlMonoBehaviourObjectManager.deltaTime;
    if (this.autoAttackPlayTime < BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.AttackAutoTapping))
      return;
    this.autoAttackPlayTime -= (float) BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.AttackAutoTapping);
    this.SendHeroesFireSignal();
  }

  private void ProcessAutoAttackItem()
  {
    // Works like ProcessAutoAttack but keeps its own timer, so both sources can fire in the same
    // frame.
    if (!BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Exists(HeroSkill.Type.Item_AutoTapping))
      return;
    this.itemAutoAttackPlayTime += BlMonoBehaviourObjectManager.deltaTime;
    if (this.itemAutoAttackPlayTime < BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_AutoTapping))
      return;
    this.itemAutoAttackPlayTime -= (float) BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.GetValue(HeroSkill.Type.Item_AutoTapping);
    this.SendHeroesFireSignal();
  }

  private bool ProcessTouchInput()
  {
    bool touched = false;
    if (BlSingleton<BlInputManager>.Instance.Valid())
    {
      List<BlInputUnit> blInputUnitList = BlSingleton<BlInputManager>.Instance.ValidUnitList(BlInputUnit.State.Pressed);
      int count = blInputUnitList.Count;
      for (int index = 0; index < count; ++index)
      {
        // Each pressed input unit that is not over a Unity UI element spawns a ring at its world
        // position; one such unit is enough to return true.
        if (!this.scenePlayManager.TouchInputBlockedByUnityUIComponent(blInputUnitList[index].RecordCurrent().positionPixel))
        {
          touched = true;
          BlSingleton<TapEffectManager>.Instance.Request(TapEffectController.Type.Ring).tapTransform.position = blInputUnitList[index].RecordCurrent().PositionWorldCoordinate();
        }
      }
    }
    return touched;
  }

  private void SendHeroesFireSignal()
  {
    int count = this.heroControllerList.Count;
    // Every hero receives the signal, using the same tap attack duration.
    for (int index = 0; index < count; ++index)
      this.heroControllerList[index].Weapon_ProcessUserInput(this.tapAttackTimeDuration);
    // The fire effect needs hero 0's position, so it is skipped when there are no heroes.
    if (count <= 0)
      return;
    if (!this.firePosReady)
    {
      this.firePosReady = true;
      Vector3 position = this.heroControllerList[0].modelTransform.position;
      // The point sits 0.075 above hero 0's model. It is projected through the hero camera to the
      // screen and then mapped back to world coordinates.
      Vector3 worldPosition = new Vector3(position.x, position.y + 0.075f, position.z);
      this.firePos = BlScreenCoordinate2D.ScreenToWorldCoordinatePosition((Vector2) this.heroControllerList[0].heroCamera.WorldToScreenPoint(worldPosition));
    }
    BlSingleton<TapEffectManager>.Instance.Request(TapEffectController.Type.Fire).tapTransform.position = this.firePos;
  }

  private void UpdateDPSInStatistics()
  {
    double value = 0.0;
    double tapDamage = 0.0;
    int count = this.heroControllerList.Count;
    for (int index = 0; index < count; ++index)
    {
      HeroController heroController = this.heroControllerList[index];
      // Summing stops at the first uninitialized hero, so heroes after it are also left out for
      // this frame.
      if (!heroController.initialized)
        break;
      double heroDPS = 0.0;
      // Each hero type uses its own rate formula. Any other identifier adds 0 to DPS but still
      // adds its tap damage.
      switch (heroController.scriptData.identifier)
      {
        case HeroScriptData.Identifier.Amy:
          // Example: damage 10, 5 bullets, interval 0.3 and reload 1.5 give 50 / (0.5 × 5 + 1.5) =
          // 12.5.
          heroDPS = heroController.weaponNew.GetDamageNormal() * heroController.scriptData.definitionRecord.bulletAmount / ((0.2f + heroController.scriptData.definitionRecord.attackIntervalTapping) * heroController.scriptData.definitionRecord.bulletAmount + heroController.scriptData.definitionRecord.reloadingTime);
          break;
        case HeroScriptData.Identifier.Kurt:
          // Example: damage 100 and interval 0.5 give 100 / 2.5 = 40.
          heroDPS = heroController.weaponNew.GetDamageNormal() / (2f + heroController.scriptData.definitionRecord.attackIntervalTapping);
          break;
        case HeroScriptData.Identifier.Ed:
          heroDPS = heroController.weaponNew.GetDamageNormal() * heroController.scriptData.definitionRecord.bulletAmount / ((1f + heroController.scriptData.definitionRecord.attackIntervalTapping) * heroController.scriptData.definitionRecord.bulletAmount + heroController.scriptData.definitionRecord.bulletAmount);
          break;
        case HeroScriptData.Identifier.Larry:
          heroDPS = heroController.weaponNew.GetDamageNormal() * heroController.scriptData.definitionRecord.bulletAmount / (heroController.scriptData.definitionRecord.delayTimeForFirstTappingAttack + heroController.scriptData.definitionRecord.bulletAmount + 2.5f);
          break;
      }
      value += heroDPS;
      tapDamage += heroController.weaponNew.GetDamageNormal();
    }
    BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetTapDamage(tapDamage);
    BlSingleton<StatisticsDataManager>.Instance.battleSceneStatistics.SetHeroesAllDPS(value);
  }

  /// <summary>
  /// Builds the painters only once. Each of five heroes gets a rectangle sized 0.7 by 0.7 in world
  /// units at its position, so at least five heroes must exist.
  /// </summary>
  private void RenderTouchRect()
  {
    if (this.painterControllerArray != null)
      return;
    this.painterControllerArray = new BlCanvasPainterController[5];
    for (int index = 0; index < 5; ++index)
    {
      Vector2 vector2 = heroControllerList[index].PositionInMainCamera().ToVector2();
      Vector2 screenCoordinatePosition = vector2.ToScreenCoordinatePosition();
      Vector2 screenCoordinate2DSize = BlScreenCoordinate2D.WorldToScreenCoordinateSize(BlVector2Helper.Create(0.7f, 0.7f));
      this.painterControllerArray[index] = BlCanvasPainterController.Create();
      this.painterControllerArray[index].SetRect(screenCoordinatePosition, screenCoordinate2DSize);
    }
  }

  private void LocateHero(HeroController controller)
  {
    float heightOffset = 0.03f;
    float[,] slotPositions = new float[9, 3] { { -0.3178531f, -0.8693255f, 0.04671139f + heightOffset }, { 0.0f, 0.0f, 0.0f }, { -0.2738531f, -0.8693255f, 0.03931135f + heightOffset }, { 0.0f, 0.0f, 0.0f }, { -0.2292531f, -0.8693255f, 0.04031137f + heightOffset }, { 0.0f, 0.0f, 0.0f }, { -0.1825531f, -0.8693255f, 0.03931135f + heightOffset }, { 0.0f, 0.0f, 0.0f }, { -0.1385531f, -0.8693255f, 0.04831138f + heightOffset } };
    int[,] layoutTable = new int[5, 2] { { 4, 0 }, { 3, 2 }, { 2, 2 }, { 1, 2 }, { 0, 2 } };
    // Odd rows become midpoints of their neighbours. For example, row 1 gets x = (-0.3178531 +
    // -0.2738531) / 2 = -0.2958531, row 0's y, and the average of the two z values.
    for (uint index = 1; index < 9U; index += 2U)
    {
      slotPositions[index, 0] = (slotPositions[(int) index - 1, 0] + slotPositions[(int) index + 1, 0]) / 2f;
      slotPositions[index, 1] = slotPositions[(int) index - 1, 1];
      slotPositions[index, 2] = (slotPositions[(int) index - 1, 2] + slotPositions[(int) index + 1, 2]) / 2f;
    }
    Transform modelTransform = controller.modelTransform;
    int layoutSlot = layoutTable[heroPrefabList.Length - 1, 0];
    // The row is chosen by hero identifier and the column by opened count minus one. Identifiers
    // must be 0 to 5 and the opened count 1 to 5.
    int[,] slotIndexTable = new int[6, 5]
    {
      {
        0,
        0,
        0,
        0,
        0
      },
      {
        4,
        3,
        4,
        3,
        4
      },
      {
        0,
        5,
        6,
        5,
        6
      },
      {
        0,
        0,
        2,
        1,
        2
      },
      {
        0,
        0,
        0,
        7,
        8
      },
      {
        0,
        0,
        0,
        0,
        0
      }
    };
    int openedCount = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_openedCount();
    // Example: identifier 2 with 3 heroes opened reads row 2, column 2, which gives slot 6.
    int slotIndex = slotIndexTable[(int) controller.scriptData.identifier, openedCount - 1];
    // The world position is zeroed before the local position is set, so the final placement
    // depends only on the parent's transform and the slot values.
    modelTransform.position = BlVector3Helper.Create(0.0f, 0.0f, 0.0f);
    modelTransform.localPosition = BlVector3Helper.Create(slotPositions[slotIndex, 0], slotPositions[slotIndex, 1], slotPositions[slotIndex, 2]);
    modelTransform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
    controller.transform.position = BlVector3Helper.Create(0.0f, 0.0f, 0.0f);
    controller.transform.localPosition = BlVector3Helper.Create(0.2292529f, 0.599020982f, -0.00211918354f);
    controller.transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
    controller.transform.localRotation = Quaternion.Euler(334f, 0.0f, 1.821129E-05f);
    // The shadow is created once per controller and reused on every later relocation.
    if (controller.shadowObject == null)
      controller.shadowObject = Object.Instantiate<GameObject>(shadowPrefab);
    Transform shadowTransform = controller.shadowObject.GetComponent<Transform>();
    // The model's local position is reused directly as the shadow's world position.
    shadowTransform.position = modelTransform.localPosition;
    shadowTransform.localScale = BlVector3Helper.Create(0.08f, 0.08f, 0.08f);
    controller.PositionUpdated();
  }

  public void AddNewOpenedHero()
  {
    // Each pass first relocates the existing heroes, because their slots depend on the opened
    // count, then adds the next hero. It repeats until the list matches the saved count.
    while (BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_openedCount() > this.heroControllerList.Count)
    {
      int count = this.heroControllerList.Count;
      for (int index = 0; index < count; ++index)
        this.LocateHero(this.heroControllerList[index]);
      this.GenerateHeroNew(count).UpdateValid(false);
    }
  }

  private HeroController GenerateHeroNew(int indexHero)
  {
    // Adding a hero can move hero 0, so the cached fire position must be recomputed.
    this.firePosReady = false;
    Camera heroCamera = GameObject.FindWithTag("HeroCamera").GetComponent<Camera>();
    GameObject heroPrefab = this.heroPrefabList[indexHero];
    HeroController heroController = Object.Instantiate<GameObject>(heroPrefab).transform.GetComponent<HeroController>();
    this.heroControllerList.Add(heroController);
    heroController.transform.AttachTo(heroCamera);
    heroController.scriptData = heroController.GetComponentInChildren<HeroScriptData>();
    // Prefab index 0 becomes identifier 1, so the prefab order must match the hero definition
    // table.
    heroController.scriptData.identifier = (HeroScriptData.Identifier) (indexHero + 1);
    heroController.scriptData.definitionRecord = BlSingleton<HeroDataTableDefinition>.Instance.Get(heroController.scriptData.identifier);
    this.LocateHero(heroController);
    return heroController;
  }

  private void GenerateHeroNew()
  {
    int openedCount = BlSingleton<GameSaveDataManager>.Instance.gnb_heroes.gnb_heroes_openedCount();
    // Replaces the list outright; controllers created by an earlier call are no longer tracked.
    this.heroControllerList = new List<HeroController>();
    for (int index = 0; index < openedCount; ++index)
      this.GenerateHeroNew(index);
  }

  private void GenerateHero()
  {
    this.GenerateHeroNew();
  }

  public int HeroCount()
  {
    return this.heroControllerList.Count;
  }

  /// <summary>
  /// Linear search that returns the first match, or null when no hero has that identifier.
  /// </summary>
  public HeroController Hero(HeroScriptData.Identifier heroIdentifier)
  {
    int count = this.heroControllerList.Count;
    for (int index = 0; index < count; ++index)
    {
      if (this.heroControllerList[index].scriptData.identifier == heroIdentifier)
        return this.heroControllerList[index];
    }
    return null;
  }

  public HeroController Hero(int indexHero)
  {
    return this.heroControllerList[indexHero];
  }

  public void ResetAllHeroesSkillCoolTime()
  {
    int count = this.heroControllerList.Count;
    for (int index = 0; index < count; ++index)
    {
      // Heroes whose skill is already Ready are left alone; the others only get a reset flag in
      // save data.
      if (this.heroControllerList[index].skill.state != HeroSkill.State.Ready)
        BlSingleton<GameSaveDataManager>.Instance.hero.Data(this.heroControllerList[index].scriptData.identifier).skillResetReserved = true;
    }
  }

  public void ReduceAllHeroSkillCoolTime(float time)
  {
    int count = this.heroControllerList.Count;
    for (int index = 0; index < count; ++index)
    {
      // Subtracts only while the skill is waiting on cool time, with no clamp, so the saved
      // remainder can go below zero.
      if (this.heroControllerList[index].skill.state == HeroSkill.State.WaitingCoolTime)
        BlSingleton<GameSaveDataManager>.Instance.hero.Data(this.heroControllerList[index].scriptData.identifier).skillRemainingCoolTime -= time;
    }
  }

  public void OnNextWave()
  {
    int count = this.heroControllerList.Count;
    for (int index = 0; index < count; ++index)
      this.heroControllerList[index].weaponNew.OnNextWave();
  }
}
