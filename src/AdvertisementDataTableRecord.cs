using System;
using UnityEngine;

/// <summary>
/// One advertising network row: its type and its priority.
/// </summary>
public class AdvertisementDataTableRecord
{
    // Public unique properties retrieved by csv elements from when Preload Start
    public enum Type { TapJoy = 0, UnityAds, Vungle, Adcolony, Max };

    public int type { get; private set; }
    public int priority { get; private set; }

    // Public constructor of record class, which should be accessed from DataTable class only

    public AdvertisementDataTableRecord(int _type
            , int _priority
            )
    {
        // The CSV numbers networks from 1, while Type starts at 0, so 1 becomes TapJoy.
        this.type = _type - 1;
        this.priority = _priority;
    }

    // specific interface
    public void Log()
    {
    }
}
