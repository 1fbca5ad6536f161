namespace BelneVel.ManagedKernelSystem.Math
{
    /// <summary>
    /// External axes, numbered as their slots in the native external axes record.
    /// </summary>
    public enum EExtAxisNames
    {
        E1 = 0,
        E2 = 1,
        E3 = 2,
        E4 = 3,
        E5 = 4,
        E6 = 5
    }
}
