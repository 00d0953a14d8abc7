/*
 * Runs one timed item effect that, shortly after it starts, kills every zombie eligible for the
 * eraser. Each zombie gets an effect capsule built with one hero's weapon handlers. StartEraser
 * arms the timer and disables the linked item data. OnUpdate applies damage once and, when time
 * runs out, re-enables the item and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemEraserController : BlMonoBehaviourObject
{
  private float itemPlayTime = 1.5f;
  private float damageTime = 0.3f;
  private float remainingItemPlayTime;
  private bool damageApplied;
  private UIItemData eraserDataInfo;
  private bool bStart;

  private string TargetEffectNormalPrefabName()
  {
    return "Damage_general.prefab";
  }

  protected virtual string EffectObjectTag()
  {
    return "HeroWeaponEffect";
  }

  protected override void OnStart()
  {
    this.remainingItemPlayTime = this.itemPlayTime;
  }

  protected override void OnUpdate()
  {
    // Nothing happens until StartEraser sets bStart, even though OnStart already filled the timer.
    if (!this.bStart)
      return;
    this.remainingItemPlayTime -= BlMonoBehaviourObjectManager.deltaTime;
    // Elapsed time is measured as the distance from the full play time. With 1.5 s total, damage
    // fires once 0.3 s has passed, when the remainder drops below 1.2.
    if (!this.damageApplied && Mathf.Abs(this.remainingItemPlayTime - this.itemPlayTime) > this.damageTime)
    {
      this.damageApplied = true;
      this.ApplyDamage();
    }
    if (this.remainingItemPlayTime >= 0.0f)
      return;
    if (this.eraserDataInfo != null)
      this.eraserDataInfo.IsEnable = true;
    Object.Destroy(this.gameObject);
  }

  private void ApplyDamage()
  {
    // The effect prefab is pooled on first use; the template instance is stored inactive.
    if (!BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Exists(this.TargetEffectNormalPrefabName()))
    {
      GameObject gameObject = (GameObject) Object.Instantiate(BlResourcesLoader.Instance.Load(this.TargetEffectNormalPrefabName()));
      gameObject.SetActive(false);
      BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Add(gameObject, this.TargetEffectNormalPrefabName(), false);
    }
    ScenePlayManager scenePlayManager = TZSceneHelper.Scene();
    ZombieManager zombieManager = scenePlayManager.ZombieManager_Get();
    WeaponNewControllerAttackInfo controllerAttackInfo = WeaponNewControllerAttackInfo.Generate();
    // This requires a hero with this identifier to exist and its weapon to be a
    // WeaponNewMachinegunController, or the lookup or the cast below fails.
    WeaponNewController weaponNew = scenePlayManager.HeroManager_Get().Hero(HeroScriptData.Identifier.Jason).weaponNew;
    GameObject prefabInstance = null;
    controllerAttackInfo.type = WeaponNewControllerAttackInfo.DamageType.Critical;
    controllerAttackInfo.knockbackPower = 2.5f;
    List<ZombieController> zombieList = zombieManager.ZombieList();
    int count = zombieList.Count;
    for (int index = 0; index < count; ++index)
    {
      ZombieController controller = zombieList[index];
      // Only zombies that report AttackPossibleEraser get a capsule; the rest are untouched.
      if (controller.AttackPossibleEraser())
      {
        EffectCapsule effectCapsule = EffectCapsuleManager.CurrentActiveEffectCapsuleManager.Generate(new EffectCapsule.SystemEventHandler(((WeaponNewMachinegunController) weaponNew).EffectCapsuleSystemEventHandler));
        // Damage equals current health, so one hit always kills. The attack info is a struct, so
        // each zombie's capsule keeps its own copy with that zombie's damage.
        controllerAttackInfo.damage = controller.health;
        effectCapsule.UserData(new object[] { controllerAttackInfo });
        prefabInstance = BlSingleton<BlGameObjectMemoryPoolManager>.Instance.Request(this.TargetEffectNormalPrefabName());
        prefabInstance.tag = this.EffectObjectTag();
        prefabInstance.SetActive(true);
        // Generator 0 holds the hit event, the effect attachment, the colour blend and the damage
        // number. Generator 1 then passes the effect instance and zombie back to the weapon
        // handler.
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(0).Initialize(controller, new EffectCapsuleEventData.EventHandler(controller.EffectCapsuleHeroEffectEventHandler), 3, new object[]
        {
          controllerAttackInfo
        });
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionAttachToTransform>(0).Initialize(prefabInstance.transform, controller.zombieTransform, controllerAttackInfo.relativeHitPosition);
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionBlendColor>(0).Initialize(1f, controller.zombieTransform, controller.GetComponentInChildren<SpriteRenderer>(), BlColorHelper.Create(1f, 1f, 1f, 0.0f), BlColorHelper.Create(1f, 1f, 1f, 0.5f));
        weaponNew.GenerateDamageNumberEffect(effectCapsule, 0, 1f, controller, controllerAttackInfo);
        effectCapsule.CommandGenerator_Add<EffectCapsuleActionTriggerEvent>(1).Initialize(weaponNew, new EffectCapsuleEventData.EventHandler(weaponNew.EffectCapsuleEventHandler), 2, new object[]
        {
          prefabInstance,
          controller
        });
      }
    }
  }

  public void SetEraserData(UIItemData eraserData)
  {
    this.eraserDataInfo = eraserData;
  }

  /// <summary>
  /// Resets the full play time, so calling it again restarts the countdown.
  /// </summary>
  public void StartEraser()
  {
    if (this.eraserDataInfo != null)
      this.eraserDataInfo.IsEnable = false;
    this.remainingItemPlayTime = this.itemPlayTime;
    this.bStart = true;
  }
}
