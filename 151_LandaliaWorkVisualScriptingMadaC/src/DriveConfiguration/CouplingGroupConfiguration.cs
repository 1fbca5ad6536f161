using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;
using JetBrains.Annotations;
using Landalia.WorkVisual.Scripting.Extensions;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    /// <summary>
    /// Scripting facade for grouping drive units into coupling groups and ungrouping them; every
    /// mutation revalidates through the view model before acting and refreshes the view afterwards.
    /// </summary>
    internal class CouplingGroupConfiguration : DriveConfigurationBase, ICouplingGroupConfiguration
    {
        #region Constructors

        /// <summary>
        ///     Creates a new instance of the <see cref="CouplingGroupConfiguration"/> class.
        /// </summary>
        /// <param name="driveModel">The model for the configuration of the drive.</param>
        /// <param name="container">Dependency Injection container</param>
        /// <param name="deviceController">The device controller to use.</param>
        public CouplingGroupConfiguration(
            CabinetConfigurationViewModel driveModel, 
            IContainer container, 
            IDeviceController deviceController
            ) : base(driveModel, container, deviceController)
        {
        }
        #endregion

        /// <inheritdoc/>
        public bool CanCreateCouplingGroup(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits)
        {
            return CanCreateCouplingGroupInternal(driveUnits);
        }

        /// <inheritdoc/>
        public bool CanCreateCouplingGroup([NotNull] IEnumerable<string> driveUnits)
        {
            // Name lookup runs eagerly through ToList, so an unknown name throws
            // KeyNotFoundException before any check happens, rather than yielding false.
            return CanCreateCouplingGroup(driveUnits.Select(GetNode<IScriptingDriveConfigurationDriveUnit>).ToList());
        }

        /// <inheritdoc/>
        public bool CanRemoveCouplingGroup(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups)
        {
            return CanRemoveCouplingGroupInternal(couplingGroups);
        }

        /// <inheritdoc/>
        public bool CanRemoveCouplingGroup(IScriptingDriveConfigurationDriveUnit couplingGroup)
        {
            // Wraps the single unit in a one-element array, so the check applies the same null and
            // empty rules as the collection overload.
            return CanRemoveCouplingGroup(new[] { couplingGroup });
        }

        /// <inheritdoc/>
        public bool CanRemoveCouplingGroup([NotNull] IEnumerable<string> couplingGroups)
        {
            return CanRemoveCouplingGroup(couplingGroups.Select(GetNode<IScriptingDriveConfigurationDriveUnit>).ToList());
        }

        /// <inheritdoc/>
        public bool CanRemoveCouplingGroup(string couplingGroup)
        {
            return CanRemoveCouplingGroup(new[] { couplingGroup });
        }

        /// <inheritdoc/>
        public void CreateCouplingGroup(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits)
        {
            // Materialised once so the check, the log message and the model call all see the same
            // units, even if the caller passed a lazy sequence.
            List<IScriptingDriveConfigurationDriveUnit> units = driveUnits.ToList();
            // Logging is suppressed here because a failed check is reported through the exception
            // instead, avoiding a duplicate warning.
            if (!CanCreateCouplingGroupInternal(units, suppressLog: true))
            {
                throw new ScriptException("Creating coupling group is not supported for '" + string.Join(", ", units) + "'.");
            }

            Logger.Debug("Create coupling group for drive unit(s): '" + string.Join(", ", units) + "'");
            // Units whose wrapped object is not a NodeViewModel become null entries in the list
            // handed to the model.
            DriveModel.CreateCouplingGroup(units.Select(x => x.GetOriginalObject() as NodeViewModel).ToList());
            // Refresh must follow the model change so later scripting calls see the new group.
            Update();
        }

        /// <inheritdoc/>
        public void CreateCouplingGroup([NotNull] IEnumerable<string> driveUnits)
        {
            CreateCouplingGroup(driveUnits.Select(GetNode<IScriptingDriveConfigurationDriveUnit>).ToList());
        }

        /// <inheritdoc/>
        public IList<IScriptingDriveConfigurationDriveUnit> GetCouplingGroups()
        {
            // A coupling group is detected as any drive unit the model would allow to be
            // ungrouped; conveyors and plain drives only appear here if the model accepts them for
            // removal.
            List<IScriptingDriveConfigurationDriveUnit> couplingGroups = GetNodes()
                .OfType<IScriptingDriveConfigurationDriveUnit>()
                .Where(unit => CanRemoveCouplingGroupInternal(new[] { unit }, suppressLog: true))
                .ToList();
            Logger.Debug("Couplings Groups:");
            // Null names are logged as empty strings so the debug listing never fails on an
            // unnamed node.
            couplingGroups.ForEach(x => Logger.Debug(x.Name ?? ""));
            return couplingGroups;
        }

        /// <inheritdoc/>
        public void RemoveCouplingGroup(string couplingGroup)
        {
            RemoveCouplingGroup(new[]{couplingGroup});
        }

        /// <inheritdoc/>
        public void RemoveCouplingGroup(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups)
        {
            // Materialised once for the same reason as in CreateCouplingGroup: check, log and
            // removal must agree on the units.
            List<IScriptingDriveConfigurationDriveUnit> units = couplingGroups.ToList();

            // An empty list throws ArgumentException from the check rather than returning false,
            // so the ScriptException below is only for rejected groups.
            if (!CanRemoveCouplingGroupInternal(units, suppressLog: true))
            {
                throw new ScriptException("Remove coupling is not supported for '" + string.Join(", ", units) + "'.");
            }

            Logger.Debug("Remove coupling for coupling groups: '" + string.Join(", ", units) + "'");
            // Same conversion as creation; wrappers that do not expose a NodeViewModel become null
            // entries.
            DriveModel.RemoveCouplingGroup(units.Select(x => x.GetOriginalObject() as NodeViewModel).ToList());
            Update();
        }

        /// <inheritdoc/>
        public void RemoveCouplingGroup(IScriptingDriveConfigurationDriveUnit couplingGroup)
        {
            RemoveCouplingGroup(new[] { couplingGroup });
        }

        /// <inheritdoc/>
        public void RemoveCouplingGroup([NotNull] IEnumerable<string> couplingGroups)
        {
            // Names are resolved case-insensitively by GetNode; any unknown name aborts the whole
            // removal before anything changes.
            RemoveCouplingGroup(couplingGroups.Select(GetNode<IScriptingDriveConfigurationDriveUnit>).ToList());
        }

        #region internal methods

        /// <summary>
        ///     Checks if a coupling for the given drive units can be created.
        /// </summary>
        /// <param name="driveUnits">A collection of the drive units on which a coupling should be created.</param>
        /// <param name="suppressLog">
        ///     A value indicating whether the logging of the check result should be suppressed. Default is
        ///     <see langword="false" />.
        /// </param>
        /// <returns>
        ///     A value indicating whether a coupling for the drive units can be safely created (true) or not (false).
        /// </returns>
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        private bool CanCreateCouplingGroupInternal(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits,
            bool suppressLog = false)
        {
            // Null and empty input are argument errors, not a false result, so callers cannot
            // mistake bad input for an unsupported grouping.
            if (driveUnits == null)
            {
                throw new ArgumentNullException(nameof(driveUnits));
            }

            List<IScriptingDriveConfigurationDriveUnit> units = driveUnits.ToList();
            if (units.Count == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(driveUnits));
            }

            // The decision belongs entirely to the view model; this method only validates input
            // and logs.
            var result = DriveModel.CanCreateCouplingGroup(units.Select(x => x.GetOriginalObject() as NodeViewModel).ToList());
            // Direct Can... calls log the outcome, while internal callers pass suppressLog to stay
            // quiet.
            if (!suppressLog)
            {
                if (result)
                {
                    Logger.Debug("Can create couple group for drive unit(s): '" + string.Join(", ", units) + "'.");
                }
                else
                {
                    Logger.Warn("Can not create couple group for drive unit(s): '" + string.Join(", ", units) + "'.");
                }
            }

            return result;
        }

        /// <summary>
        ///     Checks if a coupling for the given drive unit can be safely removed.
        /// </summary>
        /// <param name="couplingGroups">A collection of the drive unit to remove the coupling from.</param>
        /// <param name="suppressLog">
        ///     A value indicating whether the logging of the check result should be suppressed. Default is
        ///     <see langword="false" />.
        /// </param>
        /// <returns>
        ///     A value indicating whether a coupling for the drive unit can be safely removed (true) or not (false).
        /// </returns>
        [SuppressMessage("ReSharper", "PossibleMultipleEnumeration")]
        private bool CanRemoveCouplingGroupInternal(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups,
            bool suppressLog = false)
        {
            if (couplingGroups == null)
            {
                throw new ArgumentNullException(nameof(couplingGroups));
            }

            // Same contract as the create check: null throws ArgumentNullException and an empty
            // collection throws ArgumentException.
            List<IScriptingDriveConfigurationDriveUnit> units = couplingGroups.ToList();
            if (units.Count == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", nameof(couplingGroups));
            }

            var result = DriveModel.CanRemoveCouplingGroup(units.Select(x => x.GetOriginalObject() as NodeViewModel).ToList());
            if (!suppressLog)
            {
                if (result)
                {
                    Logger.Debug("Can remove coupling for: '" + string.Join(", ", units) + "'.");
                }
                else
                {
                    Logger.Warn("Can not remove coupling for: '" + string.Join(", ", units) + "'.");
                }
            }

            return result;
        }

        #endregion
    }
}
