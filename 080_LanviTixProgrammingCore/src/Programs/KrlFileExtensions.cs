using System.IO;
using BelneVel.Krl2;
using BelneVel.Krl2.Io;

namespace LanviTix.ProgrammingCore.Programs
{
    /// <summary>
    /// This is used to check virtual-file-system files before they are treated as KRL.
    /// </summary>
    internal static class KrlFileExtensions
    {
         /// <summary>
        /// Checks if <see cref="IKrlFile"/> given has a valid KRL extension.
        /// </summary>
        /// <param name="file">
        /// The <see cref="IKrlFile"/> to check.
        /// </param>
        /// <returns>
        /// True if <paramref name="file"/> has a valid krl extension.
        /// </returns>
        public static bool HasValidKrlExtension(this IKrlFile file)
        {
            // Paths without an extension are rejected before the KRL name check runs.
            if (string.IsNullOrEmpty(Path.GetExtension(file.FullPath)))
            {
                return false;
            }

            return file.FullPath.IsKrlFile();
        }
    }
}
