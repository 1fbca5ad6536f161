namespace BelneVel.AtomsServices;

/// <summary>
/// The controller types available in this model.
/// </summary>
public enum RdcType
{
    Standard,
    Micro,
    // Names used by the MadaConfiguration code.
    StandardV2 = 2,
    // Names used by the RuntimeTools robot exchange code.
    Rdc1 = Standard,
    MicroRdc = Micro
}
