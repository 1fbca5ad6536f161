namespace BelneVel.CoreUtil.Reflection
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Access to files embedded in an assembly. A resource is named either by its full manifest
    /// name or by its end (the file name without the namespace prefix).
    /// </summary>
    public static class ManifestResources
    {
        /// <summary>
        /// Opens the resource; null when the assembly holds no such resource.
        /// </summary>
        public static Stream GetEmbeddedResource(Assembly assembly, string resourceName)
        {
            var name = assembly.GetManifestResourceNames().FirstOrDefault(n => n == resourceName)
                       ?? assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + resourceName, StringComparison.OrdinalIgnoreCase));
            return name == null ? null : assembly.GetManifestResourceStream(name);
        }

        public static string GetEmbeddedFileText(Assembly assembly, string resourceName)
        {
            using (var reader = new StreamReader(OpenExisting(assembly, resourceName)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Writes the resource to <paramref name="targetFileName"/>, replacing an existing file.
        /// </summary>
        public static void ExtractEmbeddedFile(Assembly assembly, string resourceName, string targetFileName)
        {
            using (var stream = OpenExisting(assembly, resourceName))
            using (var target = File.Create(targetFileName))
            {
                stream.CopyTo(target);
            }
        }

        private static Stream OpenExisting(Assembly assembly, string resourceName)
        {
            var stream = GetEmbeddedResource(assembly, resourceName);
            if (stream == null)
            {
                throw new FileNotFoundException("Embedded resource not found in " + assembly.GetName().Name, resourceName);
            }

            return stream;
        }
    }
}
