using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.Common.OptionPackage.Contracts;

namespace BelneVel.Common.OptionPackage.Helper
{
    public static class FilesAndDirectoryHelper
    {
        /// <summary>
        /// Creates all given sub directories if they do not exists, else ignores
        /// </summary>
        /// <param name="optionPackageDirectory">The directory (IOptionPackageDirectory) where sub directoreis should be added</param>
        /// <param name="defaultDirectories">List of default directories which should be added as sub directories to the given directory</param>
        public static void CreateSubDirectoriesIfNotExists([NotNull] IOptionPackageDirectory optionPackageDirectory, IEnumerable<string> defaultDirectories)
        {
            // A null defaultDirectories is not checked here and fails when enumerated.
            if (optionPackageDirectory == null)
            {
                throw new ArgumentNullException(nameof(optionPackageDirectory));;
            }

            foreach (var directoryName in defaultDirectories)
            {
                // Names are compared ignoring case, so "config" counts as "Config". Duplicate
                // names in the input are created only once, because each check sees directories
                // added earlier in the loop.
                if (!optionPackageDirectory.Directories.Any(d => d.Name.Equals(directoryName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    optionPackageDirectory.CreateSubDirectory(directoryName);
                }
            }
        }
    }
}
