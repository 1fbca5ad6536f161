namespace BelneVel.Atoms.Device
{
    /// <summary>
    /// Persisted as its integer value, so the numbers must stay fixed.
    /// </summary>
    public enum FieldBusNodeType
    {
        Unknown = 0,
        Communication = 1,
        Gateway = 2,
        Device = 3,
        Master = 4,
    }
}
