/*
 * Turns a Profile into a new CatalogGeneratorConfiguration by copying its settings one by one
 * through an extension method. Almost every property keeps the same name on both sides. The
 * exception is ProductInformationDirectory, which becomes PimPath. A configuration property not
 * listed here keeps whatever value the configuration's constructor gives it.
 */
namespace BelneVel.CatalogGeneratorConsole.Implementation
{
    using BelneVel.CatalogGeneratorConsole.Configuration;
    using MadaConfiguration.CatalogGeneration;

    public static class ProfilConverterExtension
    {
        public static CatalogGeneratorConfiguration ToConfiguration(this Profile profile)
        {
            // Every listed value is taken from the profile as it is, nulls included. Convert2Zip
            // is not copied, although ParseCommandLineHelper sets it from a command-line option.
            // Calling this on a null profile throws NullReferenceException at the first property
            // read.
            return new CatalogGeneratorConfiguration
                       {
                           ActionType = profile.ActionType,
                           CatalogPath = profile.CatalogPath,
                           CatalogType = profile.CatalogType,
                           CatalogVersion = profile.CatalogVersion,
                           DriveCatalogPath = profile.DriveCatalogPath,
                           ExistingCatalogPath = profile.ExistingCatalogPath,
                           Krc4Directory = profile.Krc4Directory,
                           KrcType = profile.KrcType,
                           KrcVersion = profile.KrcVersion,
                           MadaRootPath = profile.MadaRootPath,
                           ServoFilesPath = profile.ServoFilesPath,
                           SupplyFilesPath = profile.SupplyFilesPath,
                           MotorFilesPath = profile.MotorFilesPath,
                           OverrideExisting = profile.OverrideExisting,
                           SuppressBackupOfExistingCatalog = profile.SuppressBackupOfExistingCatalog,
                           AllowUnknownKinematics = profile.AllowUnknownKinematics,
                           Vendor = profile.Vendor,
                           Pinned = profile.Pinned,
                           WaitForKeyAtTheBeginning = profile.WaitForKeyAtTheBeginning,
                           WaitForKeyOnEachError = profile.WaitForKeyOnEachError,
                           WaitForKeyOnErrorsAfterRun = profile.WaitForKeyOnErrorsAfterRun,
                           WaitForKeyAfterRun = profile.WaitForKeyAfterRun,
                           PimPath = profile.ProductInformationDirectory,
                           FirmwareVersion = profile.FirmwareVersion,
                           FirmwareType = profile.FirmwareType,
                           ControllerGeneration = profile.ControllerGeneration,
                       };
        }
    }
}
