/*
 * Answers and carries out coupling queries and changes for drive units of a drive configuration,
 * and hands each decision and edit to DriveModel. Every query and edit has overloads for one unit,
 * many units, one name or many names. The name forms resolve names with GetNode and the single
 * forms wrap their argument in a one-element array, so all of them reach the two internal checks
 * or the two list-based edit methods. An edit first runs its check with logging suppressed, logs
 * once, applies the change to the underlying NodeViewModel objects and then calls Update.
 */
using System.Collections.Generic;
using Landalia.WorkVisual.Scripting.Extensions;
using System.Linq;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel;
using BelneVel.MadaConfiguration.WorkVisual.ViewModel.DriveConfiguration;

namespace Landalia.WorkVisual.Scripting.MadaConfiguration.DriveConfiguration
{
    internal class AxisCouplingConfiguration : DriveConfigurationBase, IAxisCouplingConfiguration
    {
        public AxisCouplingConfiguration(CabinetConfigurationViewModel model, IContainer container, IDeviceController deviceController) : base(model, container, deviceController)
        {
        }

        /// <summary>
        /// Returns each drive unit from GetNodes whose coupling can be disabled on its own, tested
        /// one unit at a time with logging suppressed so the scan does not log a warning for every
        /// unit that fails. OfType drops nodes that are not drive units, and an empty result is an
        /// empty list.
        /// </summary>
        public IList<IScriptingDriveConfigurationDriveUnit> GetAxisCouplings()
        {
            List<IScriptingDriveConfigurationDriveUnit> couplingGroups = GetNodes()
                .OfType<IScriptingDriveConfigurationDriveUnit>()
                .Where(unit => CanDisableCouplingInternal(new[] { unit }, true))
                .ToList();

            Logger.Debug("Axes Couplings:");
            // Names are logged one per line after the header, and a null name is logged as an
            // empty string.
            couplingGroups.ForEach(x => Logger.Debug(x.Name ?? ""));
            return couplingGroups;
        }

        /// <summary>
        /// Public form of the check: it logs its outcome, unlike the silent calls made by
        /// GetAxisCouplings and DisableCoupling.
        /// </summary>
        public bool CanDisableCoupling(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups)
        {
            return CanDisableCouplingInternal(couplingGroups, false);
        }

        /// <summary>
        /// Copies the sequence to a list once, so it is enumerated a single time for the emptiness
        /// test, the DriveModel call and the log text. Null input throws ArgumentNullException and
        /// empty input throws ArgumentException, so every overload and edit that gets here rejects
        /// an empty selection. Each unit is passed to DriveModel as its original object cast with
        /// as to NodeViewModel. The log joins the units' ToString values, so units showing A and B
        /// log as 'A, B'.
        /// </summary>
        private bool CanDisableCouplingInternal(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups, bool suppressLogging = false)
        {
            if (couplingGroups == null)
            {
                throw new System.ArgumentNullException(nameof(couplingGroups));
            }

            var couplingGroupsList = couplingGroups.ToList();

            if (!couplingGroupsList.Any())
            {
                throw new System.ArgumentException("Value cannot be an empty collection.", nameof(couplingGroups));
            }

            bool result = DriveModel.CanDisableCoupling(
                couplingGroupsList.Select(x => x.GetOriginalObject() as NodeViewModel).ToList());

            if (!suppressLogging)
            {
                if (result)
                {
                    Logger.Debug($"Can disable coupling for: '{string.Join(", ", couplingGroupsList)}'.");
                }
                else
                {
                    Logger.Warn($"Can not disable coupling for: '{string.Join(", ", couplingGroupsList)}'.");
                }
            }

            return result;
        }

        public bool CanDisableCoupling(IScriptingDriveConfigurationDriveUnit couplingGroup)
        {
            return CanDisableCoupling(new IScriptingDriveConfigurationDriveUnit[] { couplingGroup });
        }

        /// <summary>
        /// The null test comes before the names are resolved, so the exception names couplingGroups
        /// and not LINQ's own source parameter. An empty name list still gets to the internal check
        /// and throws ArgumentException there.
        /// </summary>
        public bool CanDisableCoupling([JetBrains.Annotations.NotNull] IEnumerable<string> couplingGroups)
        {
            if (couplingGroups == null)
            {
                throw new System.ArgumentNullException(nameof(couplingGroups));
            }

            return CanDisableCoupling(
                couplingGroups
                    .Select(this.GetNode<IScriptingDriveConfigurationDriveUnit>)
                    .ToList());
        }

        public bool CanDisableCoupling(string couplingGroup)
        {
            return CanDisableCoupling(new[] { couplingGroup });
        }

        public bool CanEnableCoupling(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits)
        {
            return CanEnableCouplingInternal(driveUnits);
        }

        /// <summary>
        /// Works like CanDisableCouplingInternal but for coupling: the same null and empty checks,
        /// the same conversion to NodeViewModel, and Debug or Warn logging unless suppressLog is
        /// true. Because it is public, outside callers can also run the check silently.
        /// </summary>
        public bool CanEnableCouplingInternal(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits, bool suppressLog = false)
        {
            if (driveUnits == null)
            {
                throw new System.ArgumentNullException(nameof(driveUnits));
            }

            var driveUnitsList = driveUnits.ToList();

            if (!driveUnitsList.Any())
            {
                throw new System.ArgumentException("Value cannot be an empty collection.", nameof(driveUnits));
            }

            bool result = DriveModel.CanEnableCoupling(
                driveUnitsList.Select(x => x.GetOriginalObject() as NodeViewModel).ToList());

            if (!suppressLog)
            {
                if (result)
                {
                    Logger.Debug($"Can couple drive unit(s): '{string.Join(", ", driveUnitsList)}'.");
                }
                else
                {
                    Logger.Warn($"Can not couple drive unit(s): '{string.Join(", ", driveUnitsList)}'.");
                }
            }

            return result;
        }

        public bool CanEnableCoupling(IScriptingDriveConfigurationDriveUnit driveUnit)
        {
            return CanEnableCoupling(new IScriptingDriveConfigurationDriveUnit[] { driveUnit });
        }

        public bool CanEnableCoupling([JetBrains.Annotations.NotNull] IEnumerable<string> driveUnits)
        {
            if (driveUnits == null)
            {
                throw new System.ArgumentNullException(nameof(driveUnits));
            }

            return CanEnableCoupling(
                driveUnits
                    .Select(this.GetNode<IScriptingDriveConfigurationDriveUnit>)
                    .ToList());
        }

        public bool CanEnableCoupling(string driveUnit)
        {
            return CanEnableCoupling(new[] { driveUnit });
        }

        /// <summary>
        /// A refused check shows up only as the ScriptException, and a passing one only as the
        /// single Debug line below. Null input fails in ToList and empty input fails in the check
        /// with ArgumentException; in both cases DriveModel is never called.
        /// </summary>
        public void DisableCoupling(IEnumerable<IScriptingDriveConfigurationDriveUnit> couplingGroups)
        {
            var couplingGroupsList = couplingGroups.ToList();

            if (!CanDisableCouplingInternal(couplingGroupsList, true))
            {
                throw new ScriptException($"Creating coupling group is not supported for '{string.Join(", ", couplingGroupsList)}'.");
            }
            
            Logger.Debug($"Disable coupling coupling groups: '{string.Join(", ", couplingGroupsList)}'");
            // As in EnableCoupling, Update follows here, so cached nodes are refreshed
            // after disabling.
            DriveModel.DisableCoupling(
                couplingGroupsList.Select(x => x.GetOriginalObject() as NodeViewModel).ToList());

            Update();
        }

        public void DisableCoupling(IScriptingDriveConfigurationDriveUnit couplingGroup)
        {
            DisableCoupling(new IScriptingDriveConfigurationDriveUnit[] { couplingGroup });
        }

        /// <summary>
        /// Null and empty are rejected here before any name is resolved, so an empty name list
        /// never calls GetNode.
        /// </summary>
        public void DisableCoupling([JetBrains.Annotations.NotNull] IEnumerable<string> couplingGroups)
        {
            if (couplingGroups == null)
            {
                throw new System.ArgumentNullException(nameof(couplingGroups));
            }

            var couplingGroupsEnumerable = couplingGroups.ToList();

            if (!couplingGroupsEnumerable.Any())
            {
                throw new System.ArgumentException("Value cannot be an empty collection.", nameof(couplingGroups));
            }

            DisableCoupling(
                couplingGroupsEnumerable
                    .Select(this.GetNode<IScriptingDriveConfigurationDriveUnit>)
                    .ToList());
        }

        public void DisableCoupling(string couplingGroup)
        {
            DisableCoupling(new[] { couplingGroup });
        }

        /// <summary>
        /// There is no null or empty check of its own here. A null sequence fails in Select, and an
        /// empty one becomes an empty unit list that the internal check rejects with
        /// ArgumentException.
        /// </summary>
        public void EnableCoupling(IEnumerable<string> driveUnits)
        {
            EnableCoupling(
                driveUnits
                    .Select(this.GetNode<IScriptingDriveConfigurationDriveUnit>)
                    .ToList());
        }

        public void EnableCoupling(string driveUnit)
        {
            EnableCoupling(new[] { driveUnit });
        }

        /// <summary>
        /// Follows the same order as DisableCoupling: a silent check, a ScriptException on refusal,
        /// one Debug line, the DriveModel edit on the underlying NodeViewModel objects, and then
        /// Update.
        /// </summary>
        public void EnableCoupling(IEnumerable<IScriptingDriveConfigurationDriveUnit> driveUnits)
        {
            var driveUnitsList = driveUnits.ToList();

            if (!CanEnableCouplingInternal(driveUnitsList, true))
            {
                throw new ScriptException($"Enable coupling is not supported for '{string.Join(", ", driveUnitsList)}'.");
            }

            Logger.Debug($"Enable coupling for drive unit(s): '{string.Join(", ", driveUnitsList)}'");
            DriveModel.EnableCoupling(
                driveUnitsList.Select(x => x.GetOriginalObject() as NodeViewModel).ToList());

            Update();
        }

        public void EnableCoupling(IScriptingDriveConfigurationDriveUnit driveUnit)
        {
            EnableCoupling(new IScriptingDriveConfigurationDriveUnit[] { driveUnit });
        }
    }
}
