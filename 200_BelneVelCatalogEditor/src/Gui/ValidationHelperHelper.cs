using System;
using System.Windows.Forms;
using BelneVel.CatalogEditor.Properties;

namespace BelneVel.CatalogEditor.Gui
{
    /// <summary>
    /// Control utilities
    /// </summary>
    internal static class ValidationHelperHelper
    {
        /// <summary>
        /// Additional information translating ecat paths
        /// </summary>
        public static string EcatPath { get; set; }

        /// <summary>
        /// Gets the textbox content
        /// </summary>
        /// <param name="s">The content</param>
        /// <returns>An error message or null</returns>
        public static string ValidateIsSupportedCadFormat(string s)
        {
            // Global mesh can be empty
            if (string.IsNullOrEmpty(s))
            {
                // Returning null accepts the empty value.
                return null;
            }

            // The prefix decides the check: imported objects and plain paths get the format check,
            // catalog paths the component lookup. For the lookup, the prefix is replaced by
            // EcatPath, so "ecat:Local Components\Cell\a.vcm" with EcatPath "C:\Catalog" becomes
            // "C:\Catalog\Cell\a.vcm". EcatPath must be set before catalog paths are validated.
            if (s.StartsWith("ImportedObject:\\"))
            {
                return CadHelper.ValidationHelperCad.ValidateIsSupportedFormat(s);
            }

            else if (s.StartsWith("ecat:Local Components"))
            {
                // First validation has to be the ecat path, this implicates,
                // that the catalog will enter a state were the cad file cannot be imported.
                return ValidationHelper.ValidateIsEcatPath(s) ??
                    CadHelper.ValidationHelperCad.ValidateVcmContainsComponent(s.Replace("ecat:Local Components", EcatPath));
            }

            // Any other text, such as a plain file path, gets the format check.
            return CadHelper.ValidationHelperCad.ValidateIsSupportedFormat(s);
        }
    }
}
