namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines the locations of an option package repository.
    /// </summary>
    public enum RepositoryLocation
    {
        /// <summary>
        /// Values are stored or compared as integers, so keep them unchanged.
        /// </summary>
        RootInstallationDirectory = 0,
        WorkVisualDownloadDirectory = 1,
        WorkVisualInstallationDirectory = 2,
        OptionMetaDataDirectory,
        OptionRepositoryDirectory,
        Global,
        INTERNAL,
        Installed,
        InstalledOnUserComputer,
        InternalUserAccessible,
        ServicePack,
        UserPackages,

        // Name used by the scripting API: the repository the installed option packages are kept in.
        SystemRepository = OptionRepositoryDirectory,
        // Name used by the ObjectStoreMagic code (105): the option packages installed with the 3D host.
        HostInstalled = Installed,
        // Name used by the WorkVisual integration (117): the installed option packages whose WorkVisual folders the
        // 3D host's workcell loads (extension assemblies, start scripts).
        Workcell = OptionRepositoryDirectory,
        // Name used by the WorkVisual integration's options page (117): the installed option packages it lists for the
        // robots and lets the extension manager manage.
        Robot = OptionRepositoryDirectory,
    }
}
