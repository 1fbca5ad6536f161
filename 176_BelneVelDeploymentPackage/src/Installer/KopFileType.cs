/*
 * Categories of files inside a KOP, passed to IKopFileContainer.GetFiles and HasFiles. The values
 * are implicitly numbered from 0, so inserting a member renumbers the ones after it.
 */
namespace BelneVel.DeploymentPackage.Installer
{
    public enum KopFileType
    {
        SmartHmiPlugin,
        RegistryInstallation,
        RegistryUninstallation,
        KxrFiles,
        UserTechFiles,
        UserFiles,
        OFiles,
        KopFile,
        TraceFiles,
        HelpFiles,
        CpcCertificates,
        PolcertCertificates,
        Templates,
        ExternalTools,
        DocumentationFiles,
        LicenseFiles
    }
}
