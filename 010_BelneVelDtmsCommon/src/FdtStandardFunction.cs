namespace BelneVel.Dtms.Common
{
    /// <summary>
    /// The FDT standard function a DTM function stands for; each maps to the application id of
    /// the same name.
    /// </summary>
    public enum FdtStandardFunction
    {
        Undefined,
        VOID,
        ConfigMax,
        ConfigMin,
        Configuration,
        Diagnosis,
        ExtendedDiagnosis,
        FdtMetaDataReply,
        Maintenance,
        MasterData,
        ProcessData,
        Service,
        Shared,
        SystemConfiguration,
        SystemDevice,
        SystemProcessData,
        UserRetentive,
        VendorSpecific,
        Communication,
        DownloadFromDevice
    }
}
