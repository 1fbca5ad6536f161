namespace Syritia.Fdt.Container
{
    /// <summary>
    /// FDT standard functions a frame application can ask a DTM for.
    /// </summary>
    public enum ApplicationID
    {
        DlgFull,
        SettingsApp,
        OnlineParameter,
        OfflineParameter,
        OfflineCompare,
        OnlineCompare,
        Configuration,
        Observe,
        Diagnosis,
        Info
    }
}
