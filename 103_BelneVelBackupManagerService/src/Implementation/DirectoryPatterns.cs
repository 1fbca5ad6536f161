using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace BelneVel.BackupManagerService.Implementation
{
    /// <summary>
    /// Name patterns for restore-point folders; the generated names and the regexes must stay in
    /// step.
    /// </summary>
    public class DirectoryPatterns
    {
        /// <summary>
        /// Regex pattern for directory names of prepared restorepoints created by the <see cref="BackupManager.PreparePointForRestore" /> Method. Core/CellControl uses this pattern to identify a prepared restore point.
        /// </summary>
        public static readonly Regex PreparedRestorePointFolderRegex = new Regex(@"^\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}\.\d{2}\s?\[prepared\]$");

        /// <summary>
        /// Regex pattern for directory names of prepared restorepoints accepted by the <see cref="BackupManager.RestoreFromPath" /> Method. Core/CellControl uses this pattern to identify a restore point, if it was prepared using the <see cref="BackupManager.PreparePointForRestore" /> Method. 
        /// </summary>
        public static readonly Regex RestorePointFolderRegex = new Regex(@"^\d{4}-\d{2}-\d{2}_\d{2}-\d{2}-\d{2}$");

        /// <summary>
        /// Creates complete restore point directory path based on the root path <paramref name="rootPath"/> and the name of the directory for the restore point.
        /// </summary>
        /// <param name="rootPath">The root path for the restore point, e.g. RestoreDisk:\LANDALIA\User\BackgroundLogic\.</param>
        /// <param name="date">The date and time of the restore point.</param>
        /// <returns>A directory name using folowwing format: yyyy-MM-dd_HH-mm-ss.ff [prepared].</returns>
        public static string ComputePreparationDirectoryName(string rootPath, DateTime date) {
            // Hundredths of a second ("ff") keep prepared folders distinct when they are created
            // within the same second.
            return Path.Combine(rootPath, date.ToString("yyyy-MM-dd_HH-mm-ss.ff", DateTimeFormatInfo.InvariantInfo) + " [prepared]");
        }

        /// <summary>
        /// Creates complete restore point directory path based on the root path <paramref name="rootPath"/> and the name of the directory for the restore point.
        /// </summary>
        /// <param name="rootPath">The root path for the restore point, e.g. RestoreDisk:\LANDALIA\User\BackgroundLogic\.</param>
        /// <param name="date">The date and time of the restore point.</param>
        /// <returns>A directory name using folowwing format: yyyy-MM-dd_HH-mm-ss.</returns>
        public static string ComputeRestorePointDirectoryName(string rootPath, DateTime date) {
            // The invariant format gives the same digits on every locale, so
            // RestorePointFolderRegex matches.
            return Path.Combine(rootPath, date.ToString("yyyy-MM-dd_HH-mm-ss", DateTimeFormatInfo.InvariantInfo) ?? "");
        }
    }
}
