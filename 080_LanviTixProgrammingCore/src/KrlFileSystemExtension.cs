/*
 * Recursively copies a controller directory tree into a KRL directory: each subdirectory is
 * created and filled first, then every file's bytes are streamed into a newly created destination
 * file of the same name.
 */
using System;
using Landalia.ControllerFiles;
using BelneVel.Krl2.Io;

namespace LanviTix.ProgrammingCore
{
    static class KrlFileSystemExtension
    {
        internal static void CopyTo(this IControllerDirectory controllerDirectory, IKrlDirectory krlDirectory)
        {
            if (controllerDirectory == null) throw new ArgumentNullException(nameof(controllerDirectory));
            if (krlDirectory == null) throw new ArgumentNullException(nameof(krlDirectory));

            foreach (var srcSubDirectory in controllerDirectory.Directories)
            {
                // Recursion makes the copy depth-first, so a whole subtree is written before the
                // files of the current level.
                srcSubDirectory.CopyTo(krlDirectory.CreateDirectory(srcSubDirectory.Name));
            }

            foreach (var srcFile in controllerDirectory.Files)
            {
                var destFile = krlDirectory.CreateFile(srcFile.Name);

                // Both streams are disposed when each file's copy ends, even if it throws.
                using (var source = srcFile.OpenRead())
                using (var destination = destFile.OpenWrite())
                {
                    source.CopyTo(destination);
                }
            }
        }
    }
}
