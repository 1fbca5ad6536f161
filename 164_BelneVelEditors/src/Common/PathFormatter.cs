using System;
using System.Linq;

namespace BelneVel.Editors.Common
{
    /// <summary>
    /// Verschönert Pfade.
    /// </summary>
    public class PathFormatter
    {
        /// <summary>
        /// Verkürzt einen Archivierungspfad so, dass er nur die für Anwender wichtigen Informationen enthält.
        /// </summary>
        /// <param name="archiveFilePath">Der Pfad, der an einen Anwender angezeigt werden soll.</param>
        public static string GetUserfriendlyName(string archiveFilePath)
        {
            // A null path yields an empty string rather than an exception, so callers can display
            // the result directly.
            if (archiveFilePath == null)
            {
                return String.Empty;
            }
            const string ExternalFiles = "ExternalFiles\\";
            int externalFileIndex = archiveFilePath.IndexOf(ExternalFiles, StringComparison.InvariantCultureIgnoreCase);

            // The check is greater than zero, not -1, so a path that starts with the marker at
            // index 0 is not shortened and falls through to the later checks.
            if (externalFileIndex > 0) // Archivierter Standardpfad: "Pfad\ExternalFiles\Programm.src"
            {
                return archiveFilePath.Substring(externalFileIndex + ExternalFiles.Length); // Shortname: "Programm.src
            }

            const string KopTempDir = "KopTempDir";
            int tempFolderIndex = archiveFilePath.IndexOf(KopTempDir, StringComparison.InvariantCultureIgnoreCase);

            // Like the check above, a marker at index 0 is not treated as a match.
            if (tempFolderIndex > 0) // Archivierter KopTempDir-Pfad: "Pfad\KopTempDir-9999-999999-99-99-99-9999999\Pfad\Programm.src"
            {
                // Searches for the next backslash after the marker name. IndexOf returns -1 when
                // none exists, so the +1 turns "not found" into 0.
                int programFolderIndex =
                    archiveFilePath.IndexOf("\\", tempFolderIndex + KopTempDir.Length,
                        StringComparison.InvariantCultureIgnoreCase) + 1;
                // A result of 0 means no separator follows the temp folder name, and the path is
                // returned unchanged.
                if (programFolderIndex > 0)
                {
                    return
                        archiveFilePath.Substring(programFolderIndex,
                            archiveFilePath.Count() - programFolderIndex); // Shortname: "Pfad\Programm.src
                }
            }
            // Paths with neither marker come back exactly as passed in.
            return archiveFilePath; // Ansonsten unverändert zurückgeben.
        }
    }
}
