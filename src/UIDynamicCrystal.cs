/*
 * Crystal-specific dynamic currency display whose currency-data hook adds nothing.
 */
using UnityEngine;


public class UIDynamicCrystal : UIDynamicCurrency
{
    protected override void AddCurrencyData()
    {

    }
}
