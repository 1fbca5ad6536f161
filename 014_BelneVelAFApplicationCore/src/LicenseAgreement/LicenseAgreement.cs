namespace BelneVel.AFApplicationCore.LicenseAgreement
{
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// The licence terms shipped with the program: the file "LicenseAgreement.rtf" in the folder
    /// "License" beside the program, or in its subfolder for the current UI culture (e.g.
    /// License\de\LicenseAgreement.rtf). Without the file the terms count as not available.
    /// </summary>
    public static class LicenseAgreement
    {
        /// <summary>
        /// The name of the file holding the licence terms.
        /// </summary>
        public const string LicenseFileName = "LicenseAgreement.rtf";

        /// <summary>
        /// The folder beside the program that holds the licence terms.
        /// </summary>
        public const string LicenseFolderName = "License";

        /// <summary>
        /// Checks whether the licence terms file is installed.
        /// </summary>
        /// <returns><c>true</c> if the file exists; otherwise <c>false</c>.</returns>
        public static bool IsLicenseFileAvailable()
        {
            return GetLicenseFilePath() != null;
        }

        /// <summary>
        /// Opens the licence terms with the program registered for the file; tells the user when
        /// the file is missing.
        /// </summary>
        public static void ShowLicenseAgreement()
        {
            var path = GetLicenseFilePath();
            if (path == null)
            {
                MessageBox.Show("The license terms file " + LicenseFileName + " was not found.", TheApplication.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            Process.Start(path);
        }

        /// <summary>
        /// The path of the licence terms file for the current UI culture, then the neutral one;
        /// null when neither exists.
        /// </summary>
        private static string GetLicenseFilePath()
        {
            var folder = Path.Combine(TheApplication.ApplicationStartupPath ?? string.Empty, LicenseFolderName);
            var culture = CultureInfo.CurrentUICulture;
            foreach (var candidate in new[]
                     {
                         Path.Combine(folder, culture.Name, LicenseFileName),
                         Path.Combine(folder, culture.TwoLetterISOLanguageName, LicenseFileName),
                         Path.Combine(folder, LicenseFileName)
                     })
            {
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }

            return null;
        }
    }
}
