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
    Type3 = 5,
    // Names used by Landalia.Projector.Actions: the model's default supply, and energy recovery.
    None = 6,
    VKR0 = 7,
    // Names used by the scripting API: an energy supply line carrying power or media.
    Power = 8,
    Media = 9
}
