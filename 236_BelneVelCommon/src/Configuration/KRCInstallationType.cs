namespace BelneVel.Common.Configuration
{
    /// <summary>
    /// Kind of installation the application runs on.
    /// </summary>
    public enum KRCInstallationType
    {
        Undefined,
        Unknown,
        None,
        NoKRCInstalled,
        Office,
        Production,
        DEVELOPMENT,
        Wov,
        Ethercat
    }
}
