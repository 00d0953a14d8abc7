using UnityEngine;

/// <summary>
/// One drone reward row.
/// </summary>
public class DroneDataTableRecord
{
    // Public unique properties retrieved by csv elements from when Preload Start
    public int identifier { get; private set; }
    public float probability { get; private set; }
    public float minimumStage { get; private set; }
    public int present { get; private set; }
    // Public constructor of record class, which should be accessed from DataTable class only

    public DroneDataTableRecord(int _identifier,
            float _probability,
            float _minimumStage)
    {
        this.identifier = _identifier;
        this.probability = _probability;
        this.minimumStage = _minimumStage;
        // present is always the identifier minus 1.
        this.present = this.identifier - 1;
    }

    // specific interface
    public void Log()
    {
    }
}
