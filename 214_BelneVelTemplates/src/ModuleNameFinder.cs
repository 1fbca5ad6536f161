/*
 * Finds a module name that passes the module name check and leaves every template file path free,
 * by appending a numeric index to the requested name. Paths are built once from the unindexed name
 * and rewritten per index by AddIndexToFileName. IsModuleIndexFree asks the
 * ITemplateCreationValidation about the module name first, then about each file.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Annotations;

#endregion

namespace BelneVel.Templates
{
    public static class ModuleNameFinder
    {
        #region Public Methods and Operators

        [NotNull, ContractAnnotation("templateCreationValidation: null => halt")]
        public static string FindFreeModuleName([NotNull] string moduleName, [NotNull] string directory, [NotNull] IEnumerable<ITemplateFile> templateFiles, [NotNull] ITemplateCreationValidation templateCreationValidation)
        {
            if (string.IsNullOrEmpty(directory))
            {
                throw new ArgumentException(nameof(directory));
            }

            var counter = 0;

            // E.g. directory "C:\R", name "Main" and extensions .src and .dat give "C:\R\Main.src"
            // and "C:\R\Main.dat".
            var fileNames = templateFiles.Select(f => Path.Combine(directory, f.GetFileName(moduleName))).ToList();

            // Indexes tried are 0 (no suffix), then 2, 3 and so on up to 99; 1 is skipped. If all
            // are taken the loop ends with counter 0, so the unchanged name is returned. E.g. with
            // Main.src taken and Main2.src free, the result is "Main2".
            while (!IsModuleIndexFree(counter, moduleName, fileNames, templateCreationValidation))
            {
                counter ++;
                if (counter == 1)
                {
                    counter ++;
                }

                if (counter > 99)
                {
                    counter = 0;
                    break;
                }
            }

            return AddIndexToModule(moduleName, counter);
        }

        #endregion

        #region Methods

        [NotNull, ContractAnnotation("fullFileName: null => halt")]
        private static string AddIndexToFileName([NotNull] string fullFileName, int suffix)
        {
            if (fullFileName == string.Empty)
            {
                throw new ArgumentException(nameof(fullFileName));
            }

            if (fullFileName == null)
            {
                throw new ArgumentNullException(nameof(fullFileName));
            }

            var extension = Path.GetExtension(fullFileName);

            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fullFileName);

            // GetDirectoryName gives null for a root path, and the root is used instead.
            var dir = Path.GetDirectoryName(fullFileName);
            if (dir == null)
            {
                dir = Path.GetPathRoot(fullFileName);
            }

            // The index goes before the extension: "C:\R\Main.src" with 2 gives "C:\R\Main2.src".
            var fileNameWithIndex = AddIndexToModule(fileNameWithoutExtension, suffix);
            fileNameWithIndex += extension;

            return Path.Combine(dir, fileNameWithIndex);
        }

        [NotNull]
        private static string AddIndexToModule(string moduleName, int counter)
        {
            var newModuleName = moduleName;
            // Index 0 leaves the name unchanged.
            if (counter > 0)
            {
                newModuleName += counter.ToString();
            }
            return newModuleName;
        }

        private static bool IsModuleIndexFree(int counter, string moduleName, IEnumerable<string> allFiles, ITemplateCreationValidation templateCreationValidation)
        {
            var newModuleName = AddIndexToModule(moduleName, counter);

            // The module name is checked before any file, and the first failure ends the check.
            if (!templateCreationValidation.CanInsertKrlModuleWithName(newModuleName))
            {
                return false;
            }

            foreach (var f in allFiles)
            {
                var newFile = AddIndexToFileName(f, counter);
                if (!templateCreationValidation.CanCreateFile(newFile))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
