/*
 * Checks that the enabled safety functions and monitoring spaces are consistent with the licensed
 * safety options. IsValid runs seven independent checks in a fixed order, so the errors always
 * appear in that order, and each check adds at most one error. Every error is marked as
 * correctable automatically. Four checks require an enabled flag to match the OR of a set of
 * options, and report both "not allowed" and "needed" mismatches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class SafetyOptionPlausibility : IPlausibilityCheck
    {
        private readonly ISafetyOptionPlausibilityParameters evaluationParameters;

        public SafetyOptionPlausibility(ISafetyOptionPlausibilityParameters safetyOptionEvaluationParameters)
        {
            if (safetyOptionEvaluationParameters == null)
            {
                throw new ArgumentNullException(nameof(safetyOptionEvaluationParameters));
            }

            // The spaces are validated here because two of the checks enumerate them without a
            // null test; tools are instead handled by a null-conditional in the first-tool check.
            if (safetyOptionEvaluationParameters.MonitoringSpaces == null)
            {
                throw new ArgumentNullException(nameof(safetyOptionEvaluationParameters.MonitoringSpaces));
            }

            this.evaluationParameters = safetyOptionEvaluationParameters;
        }

        /// <summary>
        /// Returns a new list; it is empty when options and settings agree.
        /// </summary>
        public IList<IPlausibilityResult> IsValid()
        {
            var errors = new List<IPlausibilityResult>();

            this.CheckReducedVelocityEnabled(errors);

            this.CheckSafetyStopEnabled(errors);

            this.CheckCellSpaceMonitoring(errors);

            this.CheckReducedCartesianVelocityEnabled(errors);

            this.CheckForCartesianSpaceInSrm(errors);

            this.CheckForAxisSpaceWithoutSop(errors);

            this.CheckForFirstToolIsActivated(errors);

            return errors;
        }

        /// <summary>
        /// Cell space monitoring must be enabled exactly when the safe operation option is set. If
        /// it is enabled without that option it is not allowed; if the option is set without it, it
        /// is needed.
        /// </summary>
        private void CheckCellSpaceMonitoring(IList<IPlausibilityResult> errors)
        {
            if (this.evaluationParameters.CellSpaceMonitoringEnabled)
            {
                if (!this.evaluationParameters.SafeOperationOption)
                {
                    errors.Add(new PlausibilityResult(
                        new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencyCSMNotAllowed"),
                        PlausibilityType.OptionConsistenceAutomaticCorrection));
                }
            }
            else
            {
                if (this.evaluationParameters.SafeOperationOption)
                {
                    errors.Add(new PlausibilityResult(
                       new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencyCSMNeeded"),
                       PlausibilityType.OptionConsistenceAutomaticCorrection));
                }
            }
        }

        /// <summary>
        /// Without safe operation, any space that is not an axis space and not disabled raises the
        /// error. Disabled non-axis spaces are tolerated.
        /// </summary>
        private void CheckForAxisSpaceWithoutSop(IList<IPlausibilityResult> errors)
        {
            if (this.evaluationParameters.SafeOperationOption == false
                && this.evaluationParameters.MonitoringSpaces.Any(
                    space =>
                        space.RangeType.Value != space.AxisSpaceType && !(space.Activation.Value == this.evaluationParameters.DisabledSpaceValue)))
            {
                errors.Add(new PlausibilityResult(
                    new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencyOnlyAxisSpaceIsAllowed"),
                    PlausibilityType.OptionConsistenceAutomaticCorrection));
            }
        }

        /// <summary>
        /// With the safe range monitoring option, any Cartesian space raises the error, even a
        /// disabled one, because activation is not tested here.
        /// </summary>
        private void CheckForCartesianSpaceInSrm(IList<IPlausibilityResult> errors)
        {
            if (this.evaluationParameters.SafeRangeMonitoringOption
                && this.evaluationParameters.MonitoringSpaces.Any(space => space.RangeType.Value == space.CartesianSpaceType))
            {
                errors.Add(new PlausibilityResult(
                       new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencyCartesianSpaceNotAllowedForSRM"),
                       PlausibilityType.OptionConsistenceAutomaticCorrection));
            }
        }

        /// <summary>
        /// Looks at the tool numbered 1. If there is no tool list or no such tool, no error is
        /// raised; it is flagged only when that tool is inactive while safe operation is set.
        /// </summary>
        private void CheckForFirstToolIsActivated(IList<IPlausibilityResult> errors)
        {
            var firstTool = this.evaluationParameters.Tools?.FirstOrDefault(x => x.ToolNumber == 1);

            if (firstTool != null && !firstTool.Activation.CurrentBoolValue && this.evaluationParameters.SafeOperationOption)
            {
                errors.Add(
                    new PlausibilityResult(
                        new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencyFirstToolNotActivated"),
                        PlausibilityType.OptionConsistenceAutomaticCorrection));
            }
        }

        /// <summary>
        /// Reduced Cartesian velocity must be enabled exactly when safe operation or safe velocity
        /// monitoring is set. For example, with it disabled and only safe velocity monitoring set,
        /// the "needed" error is added.
        /// </summary>
        private void CheckReducedCartesianVelocityEnabled(IList<IPlausibilityResult> errors)
        {
            if (this.evaluationParameters.ReducedCartesianVelocityEnabled)
            {
                if (!this.evaluationParameters.SafeOperationOption && !this.evaluationParameters.SafeVelocityMonitoringOption)
                {
                    errors.Add(
                        new PlausibilityResult(
                            new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencyRCVNotAllowed"),
                            PlausibilityType.OptionConsistenceAutomaticCorrection));
                }
            }
            else
            {
                if (this.evaluationParameters.SafeOperationOption || this.evaluationParameters.SafeVelocityMonitoringOption)
                {
                    errors.Add(
                        new PlausibilityResult(
                            new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencyRCVNeeded"),
                            PlausibilityType.OptionConsistenceAutomaticCorrection));
                }
            }
        }

        /// <summary>
        /// Reduced velocity must be enabled exactly when safe operation, safe range monitoring or
        /// safe velocity monitoring is set. For example, enabled with none of the three gives "not
        /// allowed", and disabled with only safe range monitoring gives "needed".
        /// </summary>
        private void CheckReducedVelocityEnabled(IList<IPlausibilityResult> errors)
        {
            if (this.evaluationParameters.ReducedVelocityEnabled)
            {
                if (!this.evaluationParameters.SafeOperationOption && !this.evaluationParameters.SafeRangeMonitoringOption && !this.evaluationParameters.SafeVelocityMonitoringOption)
                {
                    errors.Add(
                        new PlausibilityResult(
                            new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencyRVENotAllowed"),
                            PlausibilityType.OptionConsistenceAutomaticCorrection));
                }
            }
            else
            {
                if (this.evaluationParameters.SafeOperationOption || this.evaluationParameters.SafeRangeMonitoringOption || this.evaluationParameters.SafeVelocityMonitoringOption)
                {
                    errors.Add(
                        new PlausibilityResult(
                            new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencyRVENeeded"),
                            PlausibilityType.OptionConsistenceAutomaticCorrection));
                }
            }
        }

        /// <summary>
        /// Safety stop must be enabled exactly when safe operation or the safe single brake option
        /// is set. A mismatch in either direction adds the matching error.
        /// </summary>
        private void CheckSafetyStopEnabled(IList<IPlausibilityResult> errors)
        {
            if (this.evaluationParameters.SafetyStopEnabled)
            {
                if (!this.evaluationParameters.SafeOperationOption && !this.evaluationParameters.SafeSingleBrakeOption)
                {
                    errors.Add(new PlausibilityResult(
                        new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencySSENotAllowed"),
                        PlausibilityType.OptionConsistenceAutomaticCorrection));
                }
            }
            else
            {
                if (this.evaluationParameters.SafeOperationOption || this.evaluationParameters.SafeSingleBrakeOption)
                {
                    errors.Add(new PlausibilityResult(
                       new PlausibilityErrorInfo("Plausi_SafetyOptionConsistencySSENeeded"),
                       PlausibilityType.OptionConsistenceAutomaticCorrection));
                }
            }
        }
    }
}
