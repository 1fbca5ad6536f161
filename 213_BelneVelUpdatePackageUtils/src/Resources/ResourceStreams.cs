/*
 * Opens icon images embedded in this assembly as manifest resources, finding each one by the end
 * of its resource name.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace BelneVel.Update.PackageUtils.Resources
{
    public class ResourceStreams
    {
        public static Stream OpenKopIconStream() => OpenResourceStream(".kop.png");

        public static Stream OpenKssIconStream() => OpenResourceStream(".kss.png");

        private static Stream OpenResourceStream(string name)
        {
            var assembly = typeof(ResourceStreams).Assembly;
            // Matching ignores case. If several names end with the suffix, the first one listed is
            // used, and null is returned when none match. The caller owns the returned stream.
            var names = assembly.GetManifestResourceNames().Where(n => n.EndsWith(name, StringComparison.InvariantCultureIgnoreCase)).ToArray();
            if (names.Length == 0) return null;
            return assembly.GetManifestResourceStream(names[0]);
        }

        public static Stream OpenScriptIconStream() => OpenResourceStream(".script.png");

        public static Stream OpenMsiIconStream() => OpenResourceStream(".msi.png");
    }
}
