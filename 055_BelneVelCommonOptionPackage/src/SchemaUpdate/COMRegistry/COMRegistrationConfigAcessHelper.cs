/*
 * Edits the list of COM file names held in a COMRegistryConfiguration. Entries are added
 * lowercased. A lookup counts as a hit when any entry contains the given text, ignoring case, so a
 * bare file name finds a stored full path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.DeploymentPackage.OptionPackage.ComRegistry;

namespace BelneVel.Common.OptionPackage.SchemaUpdate.COMRegistry
{
    public static class COMRegistrationConfigAcessHelper
    {
        public static void ChangeFileRegisterState(bool shouldBeRegistered, string file, COMRegistryConfiguration comRegistryConfiguration)
        {
            // Adding happens only when no entry already contains the file, which keeps duplicates
            // out; for example, with 'c:\x\a.dll' stored, adding 'A.DLL' is skipped.
            if (shouldBeRegistered && !ShouldCOMFileBeRegistered(file, comRegistryConfiguration))
            {
                comRegistryConfiguration.FileNames.Add(file.ToLowerInvariant());
                return;
            }

            if (!shouldBeRegistered)
            {
                comRegistryConfiguration.FileNames.Remove(file.ToLowerInvariant());
            }
        }

        public static void RenameExistingComFileName(string oldName, string newName, COMRegistryConfiguration comRegistryConfiguration)
        {
            if (oldName == newName || !comRegistryConfiguration.FileNames.Any(x => x.IndexOf(oldName, StringComparison.OrdinalIgnoreCase) > -1))
            {
                return;
            }

            var fileNames = comRegistryConfiguration.FileNames;

            // The new name is placed in the directory of the first stored entry, not the directory
            // of the entry being replaced.
            newName = $"{System.IO.Path.GetDirectoryName(fileNames.FirstOrDefault())}\\{newName}";

            // The entry removed is the one whose file-name part equals oldName, ignoring case,
            // whereas the guard above only needed oldName as a substring.
            fileNames.Remove(fileNames.FirstOrDefault(fileName => string.Equals(System.IO.Path.GetFileName(fileName), oldName, StringComparison.OrdinalIgnoreCase)));
            fileNames.Add(newName.ToLowerInvariant());
        }

        public static bool ShouldCOMFileBeRegistered(string file, COMRegistryConfiguration comRegistryConfiguration)
        {
            if (file == null || comRegistryConfiguration == null)
            {
                return false;
            }

            return
                comRegistryConfiguration.FileNames.Any(
                    x => x.IndexOf(file, StringComparison.OrdinalIgnoreCase) > -1);
        }
    }
}
