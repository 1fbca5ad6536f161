namespace Syritia.Tci.FdtConnector
{
    /// <summary>
    /// The fieldbus of a TCI subsystem.
    /// </summary>
    public enum FieldbusType
    {
        ProfibusDP,

        ProfinetIO,

        PROFIBUS_DP = ProfibusDP,

        PROFINET_IO = ProfinetIO
    }
}
