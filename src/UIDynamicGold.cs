/*
 * Gold-specific dynamic currency display whose AddCurrencyData override adds nothing to the base
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;


public class UIDynamicGold : UIDynamicCurrency
{
    protected override void AddCurrencyData()
    {        
    }
}
