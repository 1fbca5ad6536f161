namespace BelneVel.Dtms.Profinet.Network.DceRpc.PnioResponse
{
    /// <summary>
    /// Values decoded from the I&amp;M0 to I&amp;M5 records of a device.
    /// </summary>
    public interface IIdentificationAndMaintenanceData : IIdentificationAndMaintenance0Data, IIdentificationAndMaintenance1Data,
        IIdentificationAndMaintenance2Data, IIdentificationAndMaintenance3Data, IIdentificationAndMaintenance4Data,
        IIdentificationAndMaintenance5Data
    {
    }
}
