/*
 * Variant of the reference-position check that addresses axes by list position rather than by axis
 * flags. IsValid requires the first six axes to be in reference group 1. Only in SmartHmi does it
 * check the minimum distance between reference and adjustment position, and only for used axes.
 * When ExKinEt1 equals 7, it also checks the axes selected by the three Et1Ax slots. All findings
 * are Normal results with no automatic correction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Helpers;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class AdjustmentReferencePlausibility82 : IPlausibilityCheck
    {
        private readonly IAdjustmentReferencePlausibilityParameters82 evaluationParameters; 

        public AdjustmentReferencePlausibility82(IAdjustmentReferencePlausibilityParameters82 adjustmentReferenceEvaluationParameters)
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

            // Reads the first six entries of Axes by index, so the list must hold at least six
            // axes; messages name them by SafeGridAxisNumber formatted with the invariant culture.
            const int standardAxisCount = 6;

            for (int axisIndex = 0; axisIndex < standardAxisCount; axisIndex++)
            {
                if (evaluationParameters.Axes[axisIndex].ReferenceGroup.Value != 1)
                {
                    string axisNumberValue = evaluationParameters.Axes[axisIndex].SafeGridAxisNumber.ToString(CultureInfo.InvariantCulture);
                    allResults.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_RefPos_RobAxGroup", axisNumberValue), PlausibilityType.Normal));
                }
            }

            // Only SmartHmi triggers the distance check here, and the only axis filter is IsUsed.
            if (evaluationParameters.LandaliaEnvironment == LandaliaEnvironment.SmartHmi)
            {
                foreach (var axis in evaluationParameters.Axes)
                {
                    if (axis.IsUsed && Math.Abs(axis.ReferenceAdjustmentPosition.Value - axis.AdjustmentPosition) < axis.MinRefDistance)
                    {
                        string axisNumberValue = axis.SafeGridAxisNumber.ToString(CultureInfo.InvariantCulture);
                        string minRefDistanceValue = FormatHelpers.ConcatValueUnit(axis.MinRefDistance, axis.ReferenceAdjustmentPosition.Unit);
                        allResults.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_RefPos_MinAdjustDistance", axisNumberValue, minRefDistanceValue), PlausibilityType.Normal));
                    }
                }
            }

            // The external-kinematics slots are examined only for this exact ExKinEt1 value.
            if (evaluationParameters.MachineData.ExKinEt1.Value == 7U)
            {
                CheckExKinAxis(evaluationParameters.MachineData.Et1Ax1, allResults);
                CheckExKinAxis(evaluationParameters.MachineData.Et1Ax2, allResults);
                CheckExKinAxis(evaluationParameters.MachineData.Et1Ax3, allResults);
            }

            return allResults;
        }

        private void CheckExKinAxis(ITypedValueData<uint> externalAxisValue, IList<IPlausibilityResult> errors)
        {
            if (externalAxisValue.Value == 0)
            {
                return;
            }

            // Slot values map to positions after the six standard axes: value 1 gives index 6,
            // value 3 gives index 8. An index at or beyond Axes.Count is skipped rather than
            // reported.
            int axisIndex = 5 + (int)externalAxisValue.Value;
            if (axisIndex < evaluationParameters.Axes.Count && evaluationParameters.Axes[axisIndex].ReferenceGroup.Value != 1)
            {
                string axisNumberValue = evaluationParameters.Axes[axisIndex].Name;
                errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_RefPos_RobRootKinGroup", axisNumberValue), PlausibilityType.Normal));
            }
        }
    }
}
