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
        None = 5,
        DeviceNode = 6,
        DiscoverNode = 7,
        Module = 8,
        Submodule = 9,
        // Used by the drive configuration (159): the controller bus's own devices and drivers.
        InternalDevice = 10,
        InternalDriver = 11,
    }
}
