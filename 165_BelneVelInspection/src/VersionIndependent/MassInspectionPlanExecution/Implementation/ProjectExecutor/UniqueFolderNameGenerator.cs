/*
 * Produces a folder name from a new random GUID, so names differ per call without consulting the
 * file system.
 */
using System;

using BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.OperationContracts.ProjectExecutor;

namespace BelneVel.Inspection.VersionIndependent.MassInspectionPlanExecution.Implementation.ProjectExecutor
{
    public class UniqueFolderNameGenerator : IUniqueFolderNameGenerator
    {
        /// <inheritdoc/>
        public string GenerateName()
        {
            return $"{Guid.NewGuid()}";
        }
    }
}
