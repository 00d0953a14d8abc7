/// <summary>
/// Mutable holder of a tier, its last wave number and the current wave.
/// </summary>
public class ZombieDataTableWaveTierInfo
{
    public int tierIdentifier;
    public int maxWaveIdentifier;
    public int currentWaveIdentifier;
}
