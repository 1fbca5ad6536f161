/*
 * Runs the full set of configuration plausibility checks obtained from a factory against one view
 * model and gathers their findings into a single list. Check requires the view model state to be
 * Ok, then runs the checks in a fixed order in which some act as gates: a failing invalid-data,
 * multiple-options or safety-option check, or safe operation being disabled, ends the run early.
 * IsPlausible is the single funnel for every check; it appends results to Errors and folds pass or
 * fail into the shared isValid flag that Check returns. Errors is rebuilt on each call and stays
 * null until Check first runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using BelneVel.CoreUtil.Attributes;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    /// <inheritdoc />
    public class SafetyPlausibilityEngine : ISafetyPlausibilityEngine
    {
        /// <summary>
        /// Each check is fetched once from the factory in the constructor and reused on every Check
        /// call.
        /// </summary>
        private readonly IPlausibilityCheck adjustmentReferencePlausibility;
        private readonly IPlausibilityCheck axisMonitoringPlausibility;
        private readonly IPlausibilityCheck axisSpacePlausibility;
        private readonly IPlausibilityCheck brakeBeforeRestrictedAreasPlausibility;
        private readonly IPlausibilityCheck cartesianMonitoringEnabledPlausibility;
        private readonly IPlausibilityCheck cellSpacePlausibility;
        private readonly IPlausibilityCheck commonParametersPlausibility;
        private readonly IPlausibilityCheck customerInterfacePlausibility;
        private readonly IPlausibilityCheck customerKinematicPlausibility;
        private readonly IPlausibilityCheck duplicateNamesPlausibility;
        private readonly IPlausibilityCheck invalidDataValuesPlausibility;
        private readonly IPlausibilityCheck masteringTestInputAtCabinetPlausibility;
        private readonly IPlausibilityCheck monitoringSpacesActivationByInputPlausibility;
        private readonly IPlausibilityCheck monitoringSpacesPlausibility;
        private readonly IPlausibilityCheck monitoringSpacesPlausibilityVelocityRelated;
        private readonly IPlausibilityCheck monitoringSpacesSpeedRobotStopsPlausibility;
        private readonly IPlausibilityCheck multipleOptionsPlausibility;
        private readonly IPlausibilityCheck peripheralContactorPlausibility;
        private readonly IPlausibilityCheck rescueSystemEnabledPlausibility;
        private readonly IPlausibilityCheck safetyOptionPlausibility;
        private readonly IPlausibilityCheck secondBrakeEnabledPlausibility;
        private readonly IPlausibilityCheck toolsPlausibility;
        private readonly IPlausibilityCheck toolsPlausibilityVelocityRelated;
        /// <summary>
        /// Supplies the state precondition and the safe-operation switch that Check reads between
        /// checks.
        /// </summary>
        private readonly ISafetyConfigBaseVM viewModel;

        /// <summary>
        /// Running result for the current Check call; IsPlausible ANDs each outcome into it, so one
        /// failing check keeps it false for the rest of the run.
        /// </summary>
        private bool isValid;

        /// <summary>
        /// Constructor for SafetyConfiguration plausibility functionality.
        /// </summary>
        /// <param name="plausibilityFactory">Plausibility fatory instance including all needed plausibilties.</param>
        public SafetyPlausibilityEngine([NotNull] IPlausibilityCheckFactory plausibilityFactory)
        {
            // Only the factory is null-checked; the check objects it hands out are stored as given
            // and dereferenced later in IsPlausible.
            if (plausibilityFactory == null)
            {
                throw new ArgumentNullException("plausibilityFactory");
            }

            viewModel = plausibilityFactory.ViewModel;
            adjustmentReferencePlausibility = plausibilityFactory.AdjustmentReferencePlausibility;
            axisMonitoringPlausibility = plausibilityFactory.AxisMonitoringPlausibility;
            axisSpacePlausibility = plausibilityFactory.AxisSpacePlausibility;
            brakeBeforeRestrictedAreasPlausibility = plausibilityFactory.BrakeBeforeRestrictedAreasPlausibility;
            cartesianMonitoringEnabledPlausibility = plausibilityFactory.CartesianMonitoringEnabledPlausibility;
            cellSpacePlausibility = plausibilityFactory.CellSpacePlausibility;
            commonParametersPlausibility = plausibilityFactory.CommonParametersPlausibility;
            customerInterfacePlausibility = plausibilityFactory.CustomerInterfacePlausibility;
            customerKinematicPlausibility = plausibilityFactory.CustomerKinematicPlausibility;
            duplicateNamesPlausibility = plausibilityFactory.DuplicateNamesPlausibility;
            invalidDataValuesPlausibility = plausibilityFactory.InvalidDataValuesPlausibility;
            masteringTestInputAtCabinetPlausibility = plausibilityFactory.MasteringTestInputAtCabinetPlausibility;
            monitoringSpacesActivationByInputPlausibility = plausibilityFactory.MonitoringSpacesActivationByInputPlausibility;
            monitoringSpacesPlausibility = plausibilityFactory.MonitoringSpacesPlausibility;
            monitoringSpacesPlausibilityVelocityRelated = plausibilityFactory.MonitoringSpacesPlausibilitySphereAndVelocityRelated;
            monitoringSpacesSpeedRobotStopsPlausibility = plausibilityFactory.MonitoringSpacesSpeedRobotStopsPlausibility;
            multipleOptionsPlausibility = plausibilityFactory.MultipleOptionsPlausibility;
            peripheralContactorPlausibility = plausibilityFactory.PeripheralContactorPlausibility;
            rescueSystemEnabledPlausibility = plausibilityFactory.RescueSystemEnabledPlausibility;
            safetyOptionPlausibility = plausibilityFactory.SafetyOptionPlausibility;
            secondBrakeEnabledPlausibility = plausibilityFactory.SecondBrakeEnabledPlausibility;
            toolsPlausibility = plausibilityFactory.ToolsPlausibility;
            toolsPlausibilityVelocityRelated = plausibilityFactory.ToolsPlausibilityVelocityRelated;
        }

        /// <inheritdoc />
        public List<IPlausibilityResult> Errors { get; private set; }

        /// <inheritdoc />
        [Throws(typeof(InvalidOperationException))]
        public bool Check()
        {
            // Checking is refused outright unless the view model is Ok, and this happens before
            // Errors is replaced, so a throw leaves the previous run's Errors list in place.
            if (viewModel.State != SafetyConfigState.Ok)
            {
                throw new InvalidOperationException(string.Format("ViewModel has invalid state: {0}. The state must be 'OK'.", viewModel.State));
            }

            // A fresh list per run, so results from an earlier call never mix with this one.
            Errors = new List<IPlausibilityResult>();

            // Invalid data values check
            if (!IsPlausible(invalidDataValuesPlausibility))
            {
                // Invalid data values stop everything: no other check runs, and Errors holds only
                // this check's results.
                return false;
            }

            // Reset only after the invalid-data check passes, because IsPlausible has already
            // ANDed into whatever value the previous run left; for example, a previous false stays
            // false after a passing check until this line sets it back to true.
            isValid = true;

            // Cartesian monitoring check
            IsPlausible(cartesianMonitoringEnabledPlausibility);

            // Customer interface check
            IsPlausible(customerInterfacePlausibility);

            // Duplicate names check
            IsPlausible(duplicateNamesPlausibility);

            // Peripheral contactor check
            IsPlausible(peripheralContactorPlausibility);

            // A failing multiple-options check ends the run; isValid is false here and Errors also
            // holds any failures from the general checks above.
            if (!IsPlausible(multipleOptionsPlausibility))
            {
                return isValid;
            }

            // SecondBrake check
            IsPlausible(secondBrakeEnabledPlausibility);

            // Rescue system check
            IsPlausible(rescueSystemEnabledPlausibility);

            // With safe operation disabled, every remaining check is skipped, and the result
            // reflects only the general checks run so far.
            if (!viewModel.CommonData.SafeOperationEnabled.CurrentBoolValue)
            {
                return isValid;
            }

            // Adjustment reference values
            IsPlausible(adjustmentReferencePlausibility);

            // Brake before restricted areas check
            IsPlausible(brakeBeforeRestrictedAreasPlausibility);

            // All safe robot velocity limitation values
            IsPlausible(commonParametersPlausibility);

            IsPlausible(customerKinematicPlausibility);

            // MasteringTest check
            IsPlausible(masteringTestInputAtCabinetPlausibility);

            // A failing safety-option check skips every axis, space and tool check below.
            if (!IsPlausible(safetyOptionPlausibility))
            {
                return isValid;
            }

            // Axis monitoring check
            IsPlausible(axisMonitoringPlausibility);

            // Axis Space check
            IsPlausible(axisSpacePlausibility);

            // Cell space check
            IsPlausible(cellSpacePlausibility);

            // Monitoring space activation by input check
            IsPlausible(monitoringSpacesActivationByInputPlausibility);

            // MonitoringSpace at robot velocity check
            IsPlausible(monitoringSpacesSpeedRobotStopsPlausibility);

            // Because & binds tighter than &&, the tools and monitoring-space checks both always
            // run and record their errors. The velocity-related tool check runs only if both pass,
            // and the sphere-and-velocity space check runs only if all three pass. Example: tools
            // fails and spaces passes, giving false & true = false, so neither velocity check
            // runs.
            if (IsPlausible(toolsPlausibility) &
                IsPlausible(monitoringSpacesPlausibility) &&
                IsPlausible(toolsPlausibilityVelocityRelated))
            {
                // MonitoringSpace sphere and velocity check
                 IsPlausible(monitoringSpacesPlausibilityVelocityRelated);
            }

            // True only if every check that ran returned no results.
            return isValid;
        }

        private bool IsPlausible(IPlausibilityCheck plausibilityCheck)
        {
            // Any returned result, whatever its kind, counts as a failure of that check.
            var error = plausibilityCheck.IsValid();
            var isValidPlausibility = !error.Any();
            isValid &= isValidPlausibility;

            // Results are appended in the order the checks run, so Errors lists findings grouped
            // by check in Check's sequence.
            Errors.AddRange(error);

            return isValidPlausibility;
        }
    }
}
