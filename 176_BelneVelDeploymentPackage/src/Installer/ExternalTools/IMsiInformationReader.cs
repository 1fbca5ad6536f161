/*
 * Reads the MsiInformation of the MSI file at a given path.
 */
namespace BelneVel.DeploymentPackage.Installer.ExternalTools
{
    public interface IMsiInformationReader
    {
        MsiInformation GetMsiInformation(string fileName);
    }
}
