/*
 * Holds the settings for building a job file as plain auto-properties. Nothing here validates them
 * or gives them defaults beyond each type's default value, so callers must set every value they
 * rely on.
 */
using BelneVel.Update.Core;

namespace BelneVel.Update.PackageUtils
{
    public class JobBuildingData
    {
        public ChecksumType ChecksumType { get; set; }

        public InstallationAction DesiredAction { get; set; }

        public bool Force { get; set; }

        public JobFileFormat Format { get; set; }

        public string JobFileName { get; set; }

        public bool Overwrite { get; set; }

        public bool RelativePathes { get; set; }

        public RestartBehaviour RestartBehaviour { get; set; }

        public bool UpgradeOnly { get; set; }

        public UpgradeStrategy UpgradeStrategy { get; set; }

        public ErrorBehaviour ErrorBehaviour { get; set; }
    }
}
