/*
 * Converts an acz catalog file at a path, given package name and version, to a string.
 */
namespace BelneVel.DeploymentPackage.OptionPackage.CatalogAccess
{
    public interface IAczCatalogConverter
    {
        string ConvertCatalog(
            string aczCatalogPath,
            string optionPackageName, System.Version optionPackageVersion);
    }
}
