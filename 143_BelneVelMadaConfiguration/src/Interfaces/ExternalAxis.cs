namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Zero stands for no external axis; E1 to E6 match their numbers.
    /// </summary>
    public enum ExternalAxis
    {
        NONE = 0,
        E1 = 1,
        E2 = 2,
        E3 = 3,
        E4 = 4,
        E5 = 5,
        E6 = 6,
        // Names used by the MadaConfiguration code.
        None = NONE
    }
}
