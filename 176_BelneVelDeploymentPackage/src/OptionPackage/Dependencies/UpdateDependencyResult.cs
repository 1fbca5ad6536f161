/*
 * Collects the changed versions from a dependency update; the constructor starts with an empty
 * list, so ChangedVersions is not null unless it is reassigned.
 */
using System.Collections.Generic;

namespace BelneVel.DeploymentPackage.OptionPackage.Dependencies
{
    public class UpdateDependencyResult
    {
        public UpdateDependencyResult()
        {
            ChangedVersions = new List<ChangedVersion>();
        }

        public List<ChangedVersion> ChangedVersions { get; set; }
    }
}
