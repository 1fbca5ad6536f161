using System.IO;

namespace Syritia.Components.Helpers
{
    /// <summary>
    /// Keeps the application manifest that activation contexts (side-by-side COM registration of the
    /// framework's components) are created from.
    /// </summary>
    public static class ActivationContextHelper
    {
        /// <summary>
        /// The manifest in use; null while none was set or the file named does not exist.
        /// </summary>
        public static string ManifestToUse { get; private set; }

        /// <summary>
        /// Sets the manifest to use; a path to a file that does not exist leaves no manifest set.
        /// </summary>
        public static void SetManifestToUse(string manifestPath)
        {
            ManifestToUse = !string.IsNullOrEmpty(manifestPath) && File.Exists(manifestPath) ? Path.GetFullPath(manifestPath) : null;
        }
    }
}
