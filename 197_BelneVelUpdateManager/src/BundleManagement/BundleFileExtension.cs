/*
 * Holds the two file extensions that mark saved bundles: job files and package archives.
 */
using System.Diagnostics.CodeAnalysis;

namespace BelneVel.UpdateManager.BundleManagement
{
    [ExcludeFromCodeCoverage]
    internal static class BundleFileExtension
    {
        public static readonly string ScatterJobExtension = ".scatterJob";
        public static readonly string ScatterPackageExtension = ".scatterPackage";
    }
}
