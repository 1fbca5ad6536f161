/*
 * Holds the options for building a scatter package: where files are staged and written, how the
 * job file is named, and which flags shape every generated instruction. The job file name is
 * normalised on assignment so that the getter returns a name ending in .scatterJob or .json.
 */
using System;

using BelneVel.Update.Core;

namespace BelneVel.Update.PackageUtils
{
    public class PackageBuildingData
    {
        private static string scatterExtension = ".scatterJob";

        private string jobFileName;

        public ChecksumType ChecksumType { get; set; }

        public bool ForceInstallation { get; set; }

        public bool UpgradeOnly { get; set; }

        public string JobFileName
        {
            get
            {
                // When no name was set, the name is "package.scatterJob".
                return jobFileName ?? "package" + scatterExtension;
            }
            set
            {
                jobFileName = AdjustExtension(value);
            }
        }

        public string OutputDirectory { get; set; }

        public bool Overwrite { get; set; }

        public string PackageBuildingDirectory { get; set; }

        public string PackageName { get; set; }

        public UpgradeStrategy UpgradeStrategy { get; set; }

        public InstallationAction InstallationAction { get; set; }

        public ErrorBehaviour ErrorBehaviour { get; set; }

        public RestartBehaviour RestartBehaviour { get; set; }

        public DateTime StartTime { get; set; }

        public UpdateStartType StartType { get; set; }

        private static string AdjustExtension(string value)
        {
            var currentExtension = System.IO.Path.GetExtension(value);
            // The comparison ignores case, so "jobs.JSON" is kept as it is. Any other extension is
            // replaced: "jobs.txt" and "jobs" both become "jobs.scatterJob". A null value stays
            // null, so the getter falls back to its default.
            if (System.String.Equals(currentExtension, scatterExtension, StringComparison.CurrentCultureIgnoreCase)
                || System.String.Equals(currentExtension, ".json", StringComparison.CurrentCultureIgnoreCase))
            {
                return value;
            }
            return System.IO.Path.ChangeExtension(value, scatterExtension);
        }
    }
}
