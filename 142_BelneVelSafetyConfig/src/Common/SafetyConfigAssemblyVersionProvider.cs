/*
 * Reads the file version parts of the assembly that contains this class once, at construction, and
 * exposes them as read-only properties.
 */
using System.Diagnostics;
using System.Reflection;

namespace BelneVel.SafetyConfig.Common
{
    public class SafetyConfigAssemblyVersionProvider : IFileVersion
    {
        public SafetyConfigAssemblyVersionProvider()
        {
            // This reads the file version resource, not the assembly version.
            var sca = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            FileMajorPart = sca.FileMajorPart;
            FileMinorPart = sca.FileMinorPart;
            FileBuildPart = sca.FileBuildPart;
            FilePrivatePart = sca.FilePrivatePart;
        }

        public int FileMajorPart { get; }
        public int FileMinorPart { get; }
        public int FileBuildPart { get; }
        public int FilePrivatePart { get; }
    }
}
