namespace BelneVel.AtomsServices;

/// <summary>
/// The power supply kind of a controller.
/// </summary>
public enum EnergySupplyType
{
    AC,
    DC
}
