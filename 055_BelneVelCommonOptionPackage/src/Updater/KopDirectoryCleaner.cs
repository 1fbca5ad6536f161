/*
 * Clears the package folder that matches a disk directory. The folder is found by cutting the KRC
 * setup directory's path text out of the directory's full path, and if no such relative folder
 * exists nothing happens.
 */
using System;
using System.Collections.Concurrent;
using BelneVel.Common.OptionPackage.Contracts;
using System.IO;

namespace BelneVel.Common.OptionPackage.Updater
{
    static class KopDirectoryCleaner
    {
        internal static void ClearDirectory(IOptionPackage optionPackage, DirectoryInfo directoryInfo)
        {
            var folderPathInKop = directoryInfo.FullName.Replace(optionPackage.KrcSetupDirectory.PathOnDisk, string.Empty);
            if (optionPackage.KrcSetupDirectory.RelativeFolderPathExists(folderPathInKop))
            {
                optionPackage.KrcSetupDirectory.GetFolderByRelativePath(folderPathInKop).Clear();
            }
        }
    }

}
