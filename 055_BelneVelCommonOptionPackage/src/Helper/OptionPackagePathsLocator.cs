/*
 * Derives fixed locations inside an option package store's temporary directory by joining
 * KopTempDirPath with a constant name. Nothing is created or checked on disk, so callers must
 * handle missing folders themselves. Each call reads KopTempDirPath again, so results follow that
 * property if it changes. Path.Combine throws ArgumentNullException when KopTempDirPath is null.
 */
namespace BelneVel.Common.OptionPackage.Helper
{
    using System.IO;
    using Contracts;

    public static class OptionPackagePathsLocator
    {
        /// <summary>
        /// If the store itself is null, reading KopTempDirPath throws NullReferenceException before
        /// Path.Combine runs.
        /// </summary>
        public static string GetDeviceDescriptionsPath(this IOptionPackageStore optionPackageStore)
        {
            // For example, a temp directory of D:\Work\Kop gives D:\Work\Kop\DeviceDescriptions; a
            // trailing separator on the directory is not doubled.
            return Path.Combine(optionPackageStore.KopTempDirPath, "DeviceDescriptions");
        }

        public static string GetCpcCertificatesPath(this IOptionPackageStore optionPackageStore)
        {
            // The folder name contains a space, so it must be quoted wherever the path is passed
            // on a command line.
            return Path.Combine(optionPackageStore.KopTempDirPath, "CPC Certificates");
        }

        public static string GetSmartHmiPluginPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "SmartHMI");
        }

        public static string GetTemplatesPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "Templates");
        }

        public static string GetKxrPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "Kxr");
        }

        public static string GetRegistryPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "Registry");
        }

        public static string GetTracePath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "Trace");
        }

        public static string GetUserFilesPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "UserFiles");
        }

        public static string GetDriversPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "Drivers");
        }

        public static string GetHelpPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "Help");
        }

        public static string GetExternalToolsPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "ExternalTools");
        }

        /// <summary>
        /// Returns the path of a file rather than a folder.
        /// </summary>
        public static string GetKopCatalogPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "Catalog.acz");
        }

        public static string GetKrcSetupPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "KrcSetup");
        }

        public static string GetWorkVisualPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "WorkVisual");
        }

        public static string GetUserTechPath(this IOptionPackageStore optionPackageStore)
        {
            return Path.Combine(optionPackageStore.KopTempDirPath, "UserTech");
        }

        public static string GetVersionIniPath(this IOptionPackageStore optionPackageStore)
        {
            // The relative part has two levels, so the result is the Version.ini file inside a
            // setup subfolder rather than a folder.
            return Path.Combine(optionPackageStore.KopTempDirPath, "KRCSetup\\Version.ini");
        }

        public static string GetWorkVisualExtraFilesPath(this IOptionPackageStore optionPackageStore)
        {
            // Returns the WoV-Extras folder, which is a different folder from the one
            // GetWorkVisualPath returns.
            return Path.Combine(optionPackageStore.KopTempDirPath, "WoV-Extras");
        }
    }
}
