/*
 * Lazily yields the full paths of files named fileName in pathToSearch, and, when
 * searchInSubFolders is set, in its subfolders at every depth. Matches from subfolders come out
 * depth first, before those of the folder itself. A missing start folder yields nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BelneVel.DeploymentPackage.Installer
{
    internal static class DuplicateFileHelper
    {
        internal static IEnumerable<string> GetDuplicate(string pathToSearch, string fileName, bool searchInSubFolders)
        {
            if (!Directory.Exists(pathToSearch))
            {
                yield break;
            }

            if (searchInSubFolders)
            {
                foreach (var directory in Directory.GetDirectories(pathToSearch))
                {
                    foreach (var duplicate in GetDuplicate(directory, fileName, true))
                    {
                        yield return duplicate;
                    }
                }
            }

            foreach (var file in Directory.GetFiles(pathToSearch))
            {
                var extractedFileName = Path.GetFileName(file);
                if (string.IsNullOrEmpty(extractedFileName))
                {
                    continue;
                }

                // The comparison is invariant and ignores case, so App.CONFIG matches app.config.
                if (extractedFileName.Equals(fileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    yield return file;
                }
            }
        }
    }
}
