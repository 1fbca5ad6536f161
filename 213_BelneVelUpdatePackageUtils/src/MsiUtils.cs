/*
 * Reads identifying metadata from an MSI file by opening its installer database read-only and
 * copying summary-information fields and Property-table values into a WindowsInstallerPackageInfo.
 */
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Deployment.WindowsInstaller.Package;

namespace BelneVel.Update.PackageUtils
{
    public static class MsiUtils
    {
        public static WindowsInstallerPackageInfo GetPackageInfo(string installerPath)
        {
            var packageInfo = new WindowsInstallerPackageInfo();
            // The database is disposed before the result is returned, so the file is not left
            // open; only plain strings are copied out of it.
            using (var database = new InstallPackage(installerPath, DatabaseOpenMode.ReadOnly))
            {
                packageInfo.Author = database.SummaryInfo.Author;
                packageInfo.Title = database.SummaryInfo.Title;
                packageInfo.ProductName = database.Property["ProductName"];
                packageInfo.ProductCode = database.Property["ProductCode"];
                packageInfo.Version = database.Property["ProductVersion"];
                packageInfo.UpgradeCode = database.Property["UpgradeCode"];
            }
            return packageInfo;
        }
    }
}
