/*
 * Collects the settings used to build an update instruction for one source path. The path is
 * required, while every other setting is nullable so that "not set" can be told apart from an
 * explicit value.
 */
using BelneVel.Update.Core;
using System;

namespace BelneVel.Update.PackageUtils
{
    public class UpdateInstructionBuildingData
    {
        public UpdateInstructionBuildingData(string source)
        {
            // A null source throws at once, so SourcePath is never null afterwards.
            SourcePath = source ?? throw new ArgumentNullException(nameof(source));
        }

        public ChecksumType? ChecksumType { get; set; }
        public InstallationAction? DesiredAction { get; set; }
        public ErrorBehaviour? ErrorBehaviour { get; set; }
        public bool? Force { get; set; }
        public RestartBehaviour? RestartBehaviour { get; set; }
        public string SourcePath { get; }
        public bool? UpgradeOnly { get; set; }
        public UpgradeStrategy? UpgradeStrategy { get; set; }
        public bool? UseRelativePath { get; set; }
    }
}
