/*
 * Collects reference-position plausibility results for the axes in the parameter object. IsValid
 * runs three checks in a fixed order and adds their results to one list. First, every non-external
 * axis must be in reference group 1. Next, in SmartHmi or Sim without the safe single brake
 * option, reference and adjustment positions must be at least MinRefDistance apart. Last, the axes
 * selected by the three Et1Ax slots of the machine data must also be in group 1. Only this last
 * check attaches an automatic correction, built by CalculateSolutionForReferenceGroup, that writes
 * 1 into the axis's ReferenceGroup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class AdjustmentReferencePlausibility : IPlausibilityCheck
    {
        private readonly IAdjustmentReferencePlausibilityParameters evaluationParameters;

        public AdjustmentReferencePlausibility(IAdjustmentReferencePlausibilityParameters adjustmentReferenceEvaluationParameters)
        {
            if (adjustmentReferenceEvaluationParameters == null)
            {
                throw new ArgumentNullException("adjustmentReferenceEvaluationParameters");
            }

            evaluationParameters = adjustmentReferenceEvaluationParameters;
        }

        public IList<IPlausibilityResult> IsValid()
        {
            List<IPlausibilityResult> allResults = new List<IPlausibilityResult>();

            // Internal axes outside reference group 1 are reported by name as Normal results, with
            // no automatic correction offered.
            foreach (var axis in evaluationParameters.Axes.Where((axis) => !axis.IsExternalAxis && axis.ReferenceGroup.Value != 1))
            {
                allResults.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_RefPos_RobAxGroup", axis.Name), PlausibilityType.Normal));
            }

            // The distance check runs only in SmartHmi or Sim and is skipped entirely when the
            // safe single brake option is set.
            if (evaluationParameters.LandaliaEnvironment == LandaliaEnvironment.SmartHmi || evaluationParameters.LandaliaEnvironment == LandaliaEnvironment.Sim)
            {
                if (!evaluationParameters.SafeSingleBrakeOption)
                {
                    CheckForMinimumAdjustmentDistance(allResults);
                }
            }

            // Each slot value is matched against SafeGridAxisNumber in CheckExKinAxis; a slot
            // value of 0 is ignored there.
            CheckExKinAxis(evaluationParameters.MachineData.Et1Ax1, allResults);
            CheckExKinAxis(evaluationParameters.MachineData.Et1Ax2, allResults);
            CheckExKinAxis(evaluationParameters.MachineData.Et1Ax3, allResults);

            return allResults;
        }

        /// <summary>
        /// The returned solution receives the value object to change, here the axis's
        /// ReferenceGroup. It reports failure if that object is not an IUIntValueData or if
        /// SetValue rejects goodValue; only a successful write is traced.
        /// </summary>
        private static PlausibilitySolution CalculateSolutionForReferenceGroup(uint goodValue, ISafetyAxis axisToCorrect)
        {
            return new PlausibilitySolution(rcv =>
            {
                var uintValueToSet = rcv as IUIntValueData;
                if (uintValueToSet == null)
                {
                    return false;
                }

                if (!uintValueToSet.SetValue(goodValue))
                {
                    return false;
                }

                SCHelpers.TraceVerbose(string.Format(" - Force \"{0}\" of \"{1}\" to {2}.", "ReferenceGroup", axisToCorrect.AxisName, goodValue));
                return true;
            }, axisToCorrect.ReferenceGroup);
        }

        private void CheckExKinAxis(ITypedValueData<uint> externalAxisValue, IList<IPlausibilityResult> errors)
        {
            if (externalAxisValue.Value == 0)
            {
                return;
            }

            // SingleOrDefault throws InvalidOperationException when more than one axis carries
            // this SafeGridAxisNumber; a slot that matches no axis is skipped.
            var axis = evaluationParameters.Axes.SingleOrDefault(a => a.SafeGridAxisNumber == externalAxisValue.Value);
            if (axis == null)
            {
                return;
            }

            // Unlike the internal-axis check, this error is marked AutomaticCorrectionPossible and
            // carries a solution that sets the group to 1.
            if (axis.ReferenceGroup.Value != 1)
            {
                string axisNumberValue = axis.Name;
                errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_RefPos_RobRootKinGroup", axisNumberValue), PlausibilityType.AutomaticCorrectionPossible, CalculateSolutionForReferenceGroup(1, axis)));
            }
        }

        private void CheckForMinimumAdjustmentDistance(IList<IPlausibilityResult> errors)
        {
            foreach (var axis in evaluationParameters.Axes)
            {
                // Axes that are unused, simulated, coupling axes or do not allow position
                // monitoring are not checked.
                if (axis.IsUsed && !axis.IsSimulatedAxis && !axis.IsCouplingAxis && axis.AllowsPositionMonitoring)
                {
                    // Example: reference position 10, adjustment position 8 and MinRefDistance 5
                    // give |10 - 8| = 2 < 5, so an error is added; the message shows
                    // MinRefDistance in the unit of the reference position.
                    if (Math.Abs(axis.ReferenceAdjustmentPosition.Value - axis.AdjustmentPosition) < axis.MinRefDistance)
                    {
                        string minRefDistanceValue = FormatHelpers.ConcatValueUnit(axis.MinRefDistance, axis.ReferenceAdjustmentPosition.Unit);
                        errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_RefPos_MinAdjustDistance", axis.Name, minRefDistanceValue), PlausibilityType.Normal));
                    }
                }
            }
        }
    }
}
