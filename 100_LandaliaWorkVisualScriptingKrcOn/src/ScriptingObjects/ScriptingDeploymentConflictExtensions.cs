/*
 * Translates conflict kinds reported by the deployment library into the scripting conflict enum,
 * one case per value. Several members are renamed on the way, and any value without a case raises
 * an exception instead of being passed through.
 */
using System;
using BelneVel.KrcOnline.Deployment;

namespace Landalia.WorkVisual.Scripting.KrcOnline.ScriptingObjects
{
    /// <summary>
    /// This types contains extension methods for the <see cref="ConflictType"/>.
    /// </summary>
    public static class ScriptingDeploymentConflictExtensions
    {
        /// <summary>
        /// Converts the given <see cref="ConflictType"/> to <see cref="ScriptingDeploymentConflictType"/>
        /// </summary>
        /// <param name="conflictType">Type of the conflict object.</param>
        /// <returns>A scripting conflict type object</returns>
        public static ScriptingDeploymentConflictType ToScriptingDeploymentConflictType(this ConflictType conflictType)
        {
            // Mapping is by explicit case rather than a numeric cast, so the two enums need not
            // share values or order; a new ConflictType member needs its own case here, or the
            // default throws for it.
            switch (conflictType)
            {
                case ConflictType.Unknown:
                    return ScriptingDeploymentConflictType.Unknown;
                case ConflictType.ControllersInDifferentCells:
                    return ScriptingDeploymentConflictType.ControllersInDifferentCells;
                // Names differ here: ProjectControllerVersionMismatch becomes
                // ControllerVersionMismatch, dropping the Project prefix, as the option-version
                // and option-compatibility cases below also do.
                case ConflictType.ProjectControllerVersionMismatch:
                    return ScriptingDeploymentConflictType.ControllerVersionMismatch;
                case ConflictType.ControllersOfDifferentKrcTypes:
                    return ScriptingDeploymentConflictType.DifferentKrcTypes;
                case ConflictType.CellNameMismatch:
                    return ScriptingDeploymentConflictType.CellNameMismatch;
                case ConflictType.ControllerIncomplete:
                    return ScriptingDeploymentConflictType.ControllerInComplete;
                case ConflictType.ControllerNameMismatch:
                    return ScriptingDeploymentConflictType.ControllerNameMismatch;
                case ConflictType.ProjectOptionVersionMismatch:
                    return ScriptingDeploymentConflictType.OptionVersionMismatch;
                case ConflictType.ControllerBlacklisted:
                    return ScriptingDeploymentConflictType.ControllerBlacklisted;
                case ConflictType.ProjectDoubleExternal:
                    return ScriptingDeploymentConflictType.DoubleExternalFile;
                case ConflictType.ProjectControllerOptionCompatibilityMismatch:
                    return ScriptingDeploymentConflictType.OptionCompatibilityMismatch;
                case ConflictType.InsufficientAdditionalAxesOption:
                    return ScriptingDeploymentConflictType.InsufficientAdditionalAxesOption;
                // An unlisted value, for example an arbitrary integer cast to ConflictType, raises
                // ArgumentOutOfRangeException carrying the offending value.
                default:
                    throw new ArgumentOutOfRangeException(nameof(conflictType), conflictType, null);
            }
        }
    }
}
