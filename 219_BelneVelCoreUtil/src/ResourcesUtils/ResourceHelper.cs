/*
 * Copies embedded resources of an assembly out to files.
 */
namespace BelneVel.CoreUtil.ResourcesUtils
{
    using System.IO;
    using System.Reflection;

    public static class ResourceHelper
    {
        /// <summary>
        /// Writes an embedded resource of the assembly to a file (overwritten if there), creating its folder.
        /// </summary>
        public static void ExtractEmbeddedResourceToFile(Assembly assembly, string resourceName, string targetFile)
        {
            using (var source = assembly.GetManifestResourceStream(resourceName))
            {
                if (source == null)
                {
                    // The resource name must match a manifest name exactly; the missing name is
                    // given as the exception's file name.
                    throw new FileNotFoundException("The assembly " + assembly.GetName().Name + " has no embedded resource " + resourceName + ".", resourceName);
                }

                // Resolving the full path first lets a bare file name use the current folder;
                // CreateDirectory does nothing when the folder exists.
                var directory = Path.GetDirectoryName(Path.GetFullPath(targetFile));
                Directory.CreateDirectory(directory);
                using (var target = File.Create(targetFile))
                {
                    source.CopyTo(target);
                }
            }
        }
    }
}
