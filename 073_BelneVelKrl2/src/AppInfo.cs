/*
 * Builds a per-machine data directory path and reads company, product and version strings from
 * assembly attributes. Each lookup uses the entry assembly, or the calling assembly when there is
 * none. Each value falls back when its attribute is absent: company falls back to product, product
 * to the assembly file name, and version through three version attributes to a fixed default.
 */
namespace BelneVel.Krl2
{
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Application info.
    /// </summary>
    internal static class AppInfo
    {
        /// <summary>
        /// Gets the common application data path.
        /// </summary>
        /// <returns>The common application data path.</returns>
        public static string GetCommonAppDataPath()
        {
            return AppInfo.GetDataPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        }

        /// <summary>
        /// Gets the name of the company.
        /// </summary>
        /// <returns>The company name.</returns>
        public static string GetCompanyName()
        {
            var assembly = Assembly.GetEntryAssembly();

            if (assembly == null)
            {
                // GetEntryAssembly returns null when the process was not started from a managed
                // executable, so the calling assembly is used as a substitute.
                assembly = Assembly.GetCallingAssembly();
            }

            var customAttributes = assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);

            if (customAttributes.Length > 0)
            {
                return ((AssemblyCompanyAttribute)customAttributes[0]).Company;
            }

            // Falls back to the product name so the company path segment is still filled; with no
            // company attribute and product "Prod", the path reads Prod\Prod\version.
            return AppInfo.GetProductName();
        }

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <returns>The product name.</returns>
        public static string GetProductName()
        {
            var assembly = Assembly.GetEntryAssembly();

            if (assembly == null)
            {
                assembly = Assembly.GetCallingAssembly();
            }

            var customAttributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);

            if (customAttributes.Length > 0)
            {
                return ((AssemblyProductAttribute)customAttributes[0]).Product;
            }

            return Path.GetFileNameWithoutExtension(assembly.Location);
        }

        /// <summary>
        /// Gets the version of the product.
        /// </summary>
        /// <returns>The product version.</returns>
        public static string GetProductVersion()
        {
            var assembly = Assembly.GetEntryAssembly();

            if (assembly == null)
            {
                assembly = Assembly.GetCallingAssembly();
            }

            // The informational version is preferred because it can carry free text; the file
            // version and then the assembly version are tried only when it is absent.
            var customAttributes = assembly.GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);

            if (customAttributes.Length > 0)
            {
                return ((AssemblyInformationalVersionAttribute)customAttributes[0]).InformationalVersion;
            }

            customAttributes = assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);

            if (customAttributes.Length > 0)
            {
                return ((AssemblyFileVersionAttribute)customAttributes[0]).Version;
            }

            customAttributes = assembly.GetCustomAttributes(typeof(AssemblyVersionAttribute), false);

            if (customAttributes.Length > 0)
            {
                return ((AssemblyVersionAttribute)customAttributes[0]).Version;
            }

            // Returned when no version attribute exists, so the path segment is never missing.
            return "0.0.0";
        }

        private static string GetDataPath(string basePath)
        {
            // Joins four segments, for example base C:\ProgramData, company "Co", product "Prod"
            // and version "1.2.0" give C:\ProgramData\Co\Prod\1.2.0, so each version gets its own
            // folder.
            return Path.Combine(basePath, AppInfo.GetCompanyName(), AppInfo.GetProductName(), AppInfo.GetProductVersion());
        }
    }
}
