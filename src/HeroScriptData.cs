using UnityEngine;
using System;


public class HeroScriptData : MonoBehaviour
{
    // ============== Hero Type ==============
    public enum Identifier
    {
        /// <summary>
        /// Values start at 1 and are cast to int to index heroDataWeapon, so they must match that
        /// table's indices.
        /// </summary>
        Jason = 1,
        Amy = 2,
        Kurt = 3,
        Ed = 4,
        Larry = 5,
        Max = 6,
        Chick = Jason, Count = Max  // 영웅 순회 범위: 첫 영웅부터 마지막 영웅 + 1 까지 (UIItemResetSkillsData)
    }
    
    public enum Weapon
    {
        Pistol = 0,
        Shotgun = 1,
        Laser = 2,
        Stungun = 3,
        Lightening = 4,
        FlameThrower = 5,
        Bow = 6,
        Gatling = 7,
        FlameThrowerFXMaker = 8
    }
    
    
    public int level = 1;    
    /*
     * Basic Data : Data values determines Initial ability of hero
     */
    public Identifier identifier; 							// To distinguish hero identifier

    /// <summary>
    /// Null until assigned. The weapon reads penetration, critical and bullet counts from it.
    /// </summary>
    [HideInInspector]
    public HeroDataTableDefinitionRecord definitionRecord = null;
    
    public Weapon currentWeapon;							// The current weapon of this hero
}
