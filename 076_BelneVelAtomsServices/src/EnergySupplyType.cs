namespace BelneVel.AtomsServices;

/// <summary>
/// The power supply kind of a controller.
/// </summary>
public enum EnergySupplyType
{
    AC,
    DC,
    // Names used by the MadaConfiguration code.
    ENERGRIZE = 2,
    Recuperative = 3,
    Storage = 4,
    Type3 = 5
}
