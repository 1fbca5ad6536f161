namespace BelneVel.Dtms.Common.Interfaces.EtherCat.GeneralSettings
{
    /// <summary>
    /// The "General Settings" of an EtherCAT slave: which identity values the master checks
    /// against the configuration at start-up.
    /// </summary>
    public interface IEtherCatGeneralSettings
    {
        bool CheckProductCode { get; set; }

        ECheckType CheckRevisionNumber { get; set; }

        bool CheckVendorId { get; set; }

        string Hash { get; set; }

        bool UseLrdLwr { get; set; }
    }
}
