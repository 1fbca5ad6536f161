/*
 * Reports whether any container is an Update whose option has the merge-HMI-config property set.
 * An empty sequence yields false.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.AtomsServices.OptionHandling;
using BelneVel.DeploymentPackage.Installer;

namespace BelneVel.DeploymentPackage.OptionPackage.Actions
{
    internal static class MergeConfigFilesHelper
    {
        internal static bool IsMergeConfigFilesNeeded(
            [NotNull] IEnumerable<IKopFileContainer> kopFileContainers)
        {
            return kopFileContainers.Any(
                kopFileContainer => kopFileContainer.InstallationAction == InstallationAction.Update
                                    && OptionPropertiesRoot.GetMergeHmiConfig(kopFileContainer.Option));
        }
    }
}
