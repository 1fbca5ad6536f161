namespace BelneVel.Krl2.ObjectModel
{
    /// <summary>
    /// Unknown is zero, so a default value means unknown.
    /// </summary>
    public enum InterruptStatementType
    {
        Unknown = 0,
        On = 1,
        Off = 2,
        Enable = 3,
        Disable = 4
    }
}
