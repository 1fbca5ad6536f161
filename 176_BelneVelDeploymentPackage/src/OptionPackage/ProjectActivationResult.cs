/*
 * Holds the error texts gathered after a project activation. The sequence is stored exactly as
 * given, once, at construction.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace BelneVel.DeploymentPackage.OptionPackage
{
    public class ProjectActivationResult
    {
        public ProjectActivationResult([NotNull] IEnumerable<string> fileManipulationErrors)
        {
            FileManipulationErrors = fileManipulationErrors;
        }

        [NotNull]
        public IEnumerable<string> FileManipulationErrors { get; private set; }
    }
}
