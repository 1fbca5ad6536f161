namespace BelneVel.ManagedKernelSystem.Math
{
    /// <summary>
    /// Robot axes, numbered as their slots in the native axis position.
    /// </summary>
    public enum ERobAxisNames
    {
        A1 = 0,
        A2 = 1,
        A3 = 2,
        A4 = 3,
        A5 = 4,
        A6 = 5
    }
}
