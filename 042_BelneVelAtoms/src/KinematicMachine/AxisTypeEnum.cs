namespace BelneVel.Atoms.KinematicMachine
{
    /// <summary>
    /// The values are odd and non-contiguous (1, 3 and 5), so code must not treat this enum as a
    /// dense range or a 0-based index.
    /// </summary>
    public enum AxisTypeEnum
    {
        Linear = 1,
        Rotatory = 3,
        Endless = 5,
        Translational = Linear,
        External = 7,
        // Names used by the MadaConfiguration code.
        Rotational = Rotatory,
        Rotation = Rotatory,
        Translatory = Linear,
        InternalRotationalMotor = 9,
        VtTwist = 11,
        CircularAxis = 13,
        JaCpElValve = 15,
        Roboter = 17,
        Swivel = 19,
        // Names used by the MadaConfig code.
        Prismatic = Linear,
        rotational = Rotatory,
        translational = Linear,
        spindle = Endless,
        // Name used by the Diff code.
        LinearUnit = 21,
        // Names used by the ObjectStoreMagic code (105).
        EAchse = External,
        Revolut = Rotatory,
    }
}
