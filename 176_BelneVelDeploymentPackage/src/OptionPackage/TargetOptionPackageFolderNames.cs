/*
 * Folder names, mostly single path segments, used for an option package's target folders, plus one
 * absolute repository path. KrcRobotDirectory and Roboter hold the same value, "ROBOTER", and
 * mixed casing such as "Kxr" and "DOC" is harmless on the case-insensitive Windows file system.
 */
namespace BelneVel.DeploymentPackage.OptionPackage
{
    /// <summary>
    /// Defines the names of the target folders of an option package.
    /// </summary>
    public static class TargetOptionPackageFolderNames
    {
        public const string Data = "DATA";
        public const string DocumentationSpecialFolder = "DOC";
        public const string Help = "Help";
        public const string KrcRobotDirectory = "ROBOTER";
        public const string KrcTraceDirectory = "Trace";
        public const string Kxr = "Kxr";
        public const string LicenseSpecialFolder = "LICENSE";
        public const string Roboter = "ROBOTER";
        /// <summary>
        /// This is the only absolute path here, so it cannot be joined under another directory like
        /// the other names.
        /// </summary>
        public const string SecondHardDriveOptionRepository = @"D:\LANDALIA_OPT";
        public const string SmartHmiPlugin = "SmartHMI";
        public const string Templates = "Templates";
        public const string UserTech = "UserTechResources";
    }
}
