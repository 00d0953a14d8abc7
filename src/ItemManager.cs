/*
 * Activates shop items as hero skill effects, skill icons and saved usage records, using one fixed
 * table of settings per item type. The table covers type values 6 to 19 and is read by subtracting
 * 6 from the type. Save data can later restore the effects (ActivateItemEffectFromSaveData) and
 * the icons (ActivateItemIconFromSaveData) separately. Some item groups are mutually cleared
 * before a new one is added.
 */
using System.Collections.Generic;

public class ItemManager : BlSingleton<ItemManager>
{
  private int ValidTypeIndexMin()
  {
    return 6;
  }

  private int ValidTypeIndexMax()
  {
    return 19;
  }

  public void CallAwake()
  {
  }

  public void Start()
  {
    this.ActivateItemEffectFromSaveData();
  }

  /// <summary>
  /// The array is rebuilt from the system data table on every call, so table values are always read
  /// fresh. Entry i belongs to type value i + 6.
  /// </summary>
  private ItemManager.InitialData[] InitialDataArray()
  {
    // For the auto-tapping entry the value is stored as a reciprocal: a table value of 4 gives
    // 0.25. The enzyme buff duration is multiplied by 60, so a table value of 2 gives 120.
    return new ItemManager.InitialData[14]
    {
      new ItemManager.InitialData(5, 0.0, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level1_Value).value, true, false),
      new ItemManager.InitialData(6, 0.0, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level2_Value).value, true, false),
      new ItemManager.InitialData(7, 0.0, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseMaxBullet_Level3_Value).value, true, false),
      new ItemManager.InitialData(8, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_Duration).value, 1.0 / BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_AutoTapping_Value).value, false, false),
      new ItemManager.InitialData(9, 0.0, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_DecreaseReloadTime_Value).value, true, false),
      new ItemManager.InitialData(10, 0.0, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseOfflineEnzyme_Value).value, true, false),
      new ItemManager.InitialData(11, 0.0, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseGoldMining_Value).value, true, false),
      new ItemManager.InitialData(12, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_Duration).value, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.Item_IncreaseAttackDamage_Value).value, false, false),
      new ItemManager.InitialData(13, 0.0, 0.0, true, (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv1).value == 0 ? false : true),
      new ItemManager.InitialData(14, 0.0, 0.0, true, (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv2).value == 0 ? false : true),
      new ItemManager.InitialData(15, 0.0, 0.0, true, (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv3).value == 0 ? false : true),
      new ItemManager.InitialData(16, 0.0, 0.0, true, (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv4).value == 0 ? false : true),
      new ItemManager.InitialData(17, 0.0, 0.0, true, (int) BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.AwakenWarp_Lv5).value == 0 ? false : true),
      new ItemManager.InitialData(18, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.EnzymeBuffDuration).value * 60.0, BlSingleton<SystemDataTable>.Instance.Get(SystemDataTableRecord.Type.EnzymeBuffMultiplier).value, false, true)
    };
  }

  public void Activate(HeroSkill.Type itemType)
  {
    ItemManager.InitialData[] initialDataArray = this.InitialDataArray();
    switch (itemType)
    {
      case HeroSkill.Type.Item_IncreaseMaxBullet_Level1:
      case HeroSkill.Type.Item_IncreaseMaxBullet_Level2:
      case HeroSkill.Type.Item_IncreaseMaxBullet_Level3:
        // Removes the icon, board effect and saved record for keys 6 to 8 before the chosen type
        // is added back below.
        for (int key = 6; key <= 8; ++key)
        {
          TZSceneHelper.Scene().skillIconManager.Disappear((HeroSkill.Type) key);
          BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Remove((HeroSkill.Type) key);
          BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Remove(key);
        }
        break;
      case HeroSkill.Type.Item_AwakenWarp_Level1:
      case HeroSkill.Type.Item_AwakenWarp_Level2:
      case HeroSkill.Type.Item_AwakenWarp_Level3:
      case HeroSkill.Type.Item_AwakenWarp_Level4:
      case HeroSkill.Type.Item_AwakenWarp_Level5:
        // Does the same clearing for keys 14 to 18.
        for (int key = 14; key <= 18; ++key)
        {
          TZSceneHelper.Scene().skillIconManager.Disappear((HeroSkill.Type) key);
          BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Remove((HeroSkill.Type) key);
          BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Remove(key);
        }
        break;
    }
    // Types outside 6 to 19 have no table entry; the clearing above still happens for them, but
    // nothing is added.
    if ((int) itemType < this.ValidTypeIndexMin() || (int) itemType > this.ValidTypeIndexMax())
      return;
    // Example: a type with value 9 reads index 3, the entry with icon identifier 8.
    ItemManager.InitialData initialData = initialDataArray[(int) itemType - this.ValidTypeIndexMin()];
    TZSceneHelper.Scene().skillIconManager.Add(itemType, initialData.iconIdentifier, (float) initialData.duration, initialData.infinity);
    // Infinite items get an effect with no duration; the others use the table duration as their
    // lifetime.
    if (initialData.infinity)
      BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.AddInfinityEffect(itemType, initialData.value);
    else
      BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add(itemType, (float) initialData.duration, initialData.value);
    BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.Add((int) itemType, initialData.infinity, initialData.value, (float) initialData.duration, initialData.awakenDuration);
  }

  public void ActivateItemEffectFromSaveData()
  {
    List<GameSaveDataGNBItemShopUsingItemRecord> list = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.GetList();
    int count = list.Count;
    for (int index = 0; index < count; ++index)
    {
      GameSaveDataGNBItemShopUsingItemRecord shopUsingItemRecord = list[index];
      // Restored timed effects use the saved remaining time, not the table duration.
      if (shopUsingItemRecord.infinity)
        BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.AddInfinityEffect((HeroSkill.Type) shopUsingItemRecord.identifier, shopUsingItemRecord.value);
      else
        BlSingletonMonoBehaviourObject<HeroSkillEffectBoard>.Instance.Add((HeroSkill.Type) shopUsingItemRecord.identifier, (float) shopUsingItemRecord.remainingTime, shopUsingItemRecord.value);
    }
  }

  public void ActivateItemIconFromSaveData()
  {
    ItemManager.InitialData[] initialDataArray = this.InitialDataArray();
    List<GameSaveDataGNBItemShopUsingItemRecord> list = BlSingleton<GameSaveDataManager>.Instance.gnb_itemShop.usingItem.GetList();
    int count = list.Count;
    for (int index = 0; index < count; ++index)
    {
      GameSaveDataGNBItemShopUsingItemRecord shopUsingItemRecord = list[index];
      // Every saved identifier must lie between 6 and 19, or this index falls outside the array.
      ItemManager.InitialData initialData = initialDataArray[shopUsingItemRecord.identifier - this.ValidTypeIndexMin()];
      // The icon's total length comes from the saved total play time; its remaining time is then
      // set separately so progress continues where it stopped.
      TZSceneHelper.Scene().skillIconManager.Add((HeroSkill.Type) shopUsingItemRecord.identifier, initialData.iconIdentifier, (float) shopUsingItemRecord.totalPlayTime, shopUsingItemRecord.infinity);
      TZSceneHelper.Scene().skillIconManager.SetRemainingTime((HeroSkill.Type) shopUsingItemRecord.identifier, (float) shopUsingItemRecord.remainingTime);
    }
  }

  private struct InitialData
  {
    public int iconIdentifier;
    public double duration;
    public double value;
    public bool infinity;
    public bool awakenDuration;

    public InitialData(int iconIdentifier, double duration, double value, bool infinity, bool awakenDuration)
    {
      this.iconIdentifier = iconIdentifier;
      this.duration = duration;
      this.value = value;
      this.infinity = infinity;
      this.awakenDuration = awakenDuration;
    }
  }
}
