/*
 * Mutable holder pairing a project file name with a version string; both start null and nothing
 * validates them.
 */
namespace BelneVel.VisualConfig.Mediator
{
    public class ProjectInformation
    {
        private string mpProjectFileName;
        public string MPProjectFileName { get { return mpProjectFileName; } set { mpProjectFileName = value; } }

        private string version;
        public string Version { get { return version; } set { version = value; } }
    }
}
