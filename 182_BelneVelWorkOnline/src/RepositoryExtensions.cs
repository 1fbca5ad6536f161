#region Using Directives

using System.Collections.Generic;
using BelneVel.Krl2;
using BelneVel.WorkOnline.Contracts;

#endregion

namespace BelneVel.WorkOnline
{
    /// <summary>
    /// Contains helper methods for the repositories.
    /// Provides instance methods to
    /// get all KRL files of a directory or repository and
    /// to check whether a file is a KRL file. 
    /// </summary>
    public static class RepositoryExtensions
    {
        /// <summary>
        /// Gets all KRL files which are located in the <see cref="directory"/> 
        /// or one of its sub directories.
        /// </summary>
        public static IEnumerable<IFile> GetAllKrlFiles(this IDirectory directory)
        {
            // Files in this directory come first, then subdirectories depth-first. The enumeration
            // is lazy and walks the repository only as it is consumed.
            foreach (IFile file in directory.GetFiles())
            {
                if (IsKrlFile(file))
                    yield return file;
            }

            foreach (IDirectory childDirectory in directory.GetDirectories())
            {
                // The recursion depth equals the folder depth, and each level adds a nested
                // iterator.
                foreach (IFile file in GetAllKrlFiles(childDirectory))
                {
                    yield return file;
                }
            }
        }

        /// <summary>
        /// Gets all KRL files which are located in the <see cref="fileRepository"/> 
        /// or one of its sub directories.
        /// </summary>
        public static IEnumerable<IFile> GetAllKrlFiles(this IFileRepository fileRepository)
        {
            // Only the KRC: root is searched, and files elsewhere in the repository are never
            // returned. A root that does not exist yields nothing.
            IDirectory host = fileRepository.GetDirectory("KRC:");
            if (host.Exists)
            {
                foreach (IFile file in host.GetAllKrlFiles())
                    yield return file;
            }
        }

        /// <summary>
        /// Determines whether the given <see cref="IFile"/> is a KRL file.
        /// </summary>
        public static bool IsKrlFile(this IFile file)
        {
            // A null file counts as not a KRL file instead of throwing.
            return file != null && file.FullPath.IsKrlFile();
        }
    }
}
