using BelneVel.Atoms.Device;
using BelneVel.DeploymentPackage.Installer;
using Xunit;

public class PackageElementManifestExtensionTests
{
    /// <summary>
    /// A KRL copy whose parameter starts with the config data file name itself is sorted as the
    /// config data file, before ordinary data files.
    /// </summary>
    [Fact]
    public void CopyOfConfigDatWithoutLeadingPathGetsConfigDatSequence()
    {
        var manifest = new ExternalFileManifest
        {
            ElementType = "krl",
            Action = "Copy",
            ActionParameter = "$config.dat",
        };

        Assert.Equal((int)InstallSequence.KrlConfigDat, manifest.GetDefaultInstallSequence());
    }
}
