namespace BelneVel.Common.Configuration
{
    /// <summary>
    /// Installation and directories of the controller software the application runs with.
    /// </summary>
    public interface IApplicationEnvironment
    {
        KRCInstallationType InstallationType { get; }

        string KRCDirectory { get; }

        bool IsKRCDirectoryTreeValid { get; }

        string KrcSystemConfigDirectory { get; }

        string KrcUserConfigDirectory { get; }

        string TechPackageDirectory { get; }

        string KRCSoftwareVersion { get; }

        string GetVersionInfo(VersionInfoElement element);
    }
}
