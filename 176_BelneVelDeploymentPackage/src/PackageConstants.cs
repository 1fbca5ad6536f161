/*
 * String constants for building package paths: a backslash, a dot, and the package and state file
 * extensions.
 */
namespace BelneVel.DeploymentPackage
{
    public static class PackageConstants
    {

        public const string Backslash = @"\";
        public const string Dot = @".";

        public const string Extension = @".pkg";
        public const string StateExtension = @".sts";

    }
}
