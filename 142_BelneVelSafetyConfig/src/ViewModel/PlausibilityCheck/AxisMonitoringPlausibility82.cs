/*
 * Variant of the axis monitoring check that addresses palletizer axes by list position and
 * validates safety stop axis groups per axis. The palletizer check always runs; after it, IsValid
 * returns early when safety stop is disabled or a ProfiSafe interface is used. Otherwise each used
 * axis that monitors any of groups 3 to 6 is reported. An axis monitoring none of them is still
 * reported for group 1 or 2 unless SIB extended is configured. Each axis yields at most one
 * result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class AxisMonitoringPlausibility82 : IPlausibilityCheck
    {
        private readonly IAxisMonitoringPlausibilityParameters82 evaluationParameters;

        public AxisMonitoringPlausibility82(IAxisMonitoringPlausibilityParameters82 axisMonitoringPlausibilityParameters)
        {
            if (axisMonitoringPlausibilityParameters == null)
            {
                throw new ArgumentNullException("axisMonitoringPlausibilityParameters");
            }

            evaluationParameters = axisMonitoringPlausibilityParameters;
        }

        public IList<IPlausibilityResult> IsValid()
        {
            List<IPlausibilityResult> allErrors = new List<IPlausibilityResult>();

            CheckForPalletizer(allErrors);
            if (!evaluationParameters.SafetyStopEnabled || evaluationParameters.IsProfiSafeInterface)
            {
                return allErrors;
            }

            foreach (var axis in evaluationParameters.Axes)
            {
                if (axis.IsUsed)
                {
                    // Groups 3 to 6 are rejected outright; only when all four are off does the
                    // group 1 and 2 rule apply.
                    if (!axis.MonitorSafetyStopAxisGroup3.CurrentBoolValue && 
                        !axis.MonitorSafetyStopAxisGroup4.CurrentBoolValue && 
                        !axis.MonitorSafetyStopAxisGroup5.CurrentBoolValue && 
                        !axis.MonitorSafetyStopAxisGroup6.CurrentBoolValue)
                    {
                        CheckForActivatedGroup1AndActivatedGroup2(axis, allErrors);
                    }
                    else
                    {
                        var numberValue = axis.SafeGridAxisNumber.ToString(CultureInfo.InvariantCulture);
                        allErrors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_SafetyStop_InvalidAxisGroupsForCustomerInterface", numberValue), PlausibilityType.Normal));
                    }
                }
            }

            return allErrors;
        }

        private void CheckForActivatedGroup1AndActivatedGroup2(ISafetyAxis axis, IList<IPlausibilityResult> errors)
        {
            // With the extended configuration present, groups 1 and 2 are allowed and nothing is
            // added.
            if (!evaluationParameters.IsSibExtendedConfigured)
            {
                if (axis.MonitorSafetyStopAxisGroup1.CurrentBoolValue || axis.MonitorSafetyStopAxisGroup2.CurrentBoolValue)
                {
                    var numberValue = axis.SafeGridAxisNumber.ToString(CultureInfo.InvariantCulture);
                    errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_SafetyStop_InvalidAxisGroupsForCustomerInterface", numberValue), PlausibilityType.Normal));
                }
            }
        }

        private void CheckForPalletizer(IList<IPlausibilityResult> errors)
        {
            // Axes[3] and Axes[4] stand for axes 4 and 5 by position, so Axes must hold at least
            // four entries when A4Fix is set and five when A5Link is set.
            if (evaluationParameters.A4Fix && evaluationParameters.Axes[3].MonitoringEnabled.CurrentBoolValue)
            {
                // Without A5Link the monitored axis 4 yields the 5AxPal message, with A5Link the
                // 4AxPal one.
                errors.Add(
                    new PlausibilityResult(
                        !evaluationParameters.A5Link
                        ? new PlausibilityErrorInfo("Plausi_AxisRangeMon_5AxPal")
                        : new PlausibilityErrorInfo("Plausi_AxisRangeMon_4AxPal"),
                        PlausibilityType.Normal));
            }

            if (evaluationParameters.A5Link && evaluationParameters.Axes[4].MonitoringEnabled.CurrentBoolValue)
            {
                errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_AxisRangeMon_4AxPal"), PlausibilityType.Normal));
            }
        }
    }
}
