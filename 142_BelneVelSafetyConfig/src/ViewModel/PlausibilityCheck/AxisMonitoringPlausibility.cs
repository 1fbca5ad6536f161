/*
 * Checks axis range monitoring and safety stop settings against the customer interface. IsValid
 * always runs the palletizer check first, then stops if safety stop is disabled or a full safety
 * communication interface is present. Otherwise, without a device for safety stop groups, every
 * used stop group is an error. With such a device and no safe single brake, stop groups 3 to 6 are
 * checked against monitoring spaces 13 to 16 being activated by input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BelneVel.SafetyConfig.ViewModel.Interfaces;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck
{
    public class AxisMonitoringPlausibility : IPlausibilityCheck
    {
        private readonly IAxisMonitoringPlausibilityParameters evaluationParameters;

        public AxisMonitoringPlausibility(IAxisMonitoringPlausibilityParameters axisMonitoringPlausibilityParameters)
        {
            evaluationParameters = axisMonitoringPlausibilityParameters ?? throw new ArgumentNullException(nameof(axisMonitoringPlausibilityParameters)); 
        }

        public IList<IPlausibilityResult> IsValid()
        {
            var results = new List<IPlausibilityResult>();

            CheckForPalletizer(results);
            if (!evaluationParameters.SafetyStopEnabled || evaluationParameters.IsFullSafetyCommunicationInterface)
            {
                return results;
            }

            if (!evaluationParameters.ExistsDeviceForSafetyStopGrops)
            {
                CheckForUsedStopGroups(results);
            }
            else
            {
                // An installed safe single brake ends the check with only the palletizer results.
                if (evaluationParameters.SafeSingleBrakeInstalled)
                {
                    return results;
                }

                // Both collections are indexed from the stop group number. Group 3 reads
                // StopGroups[2] and MonitoringSpaces[12] (space 13), and group 6 reads
                // StopGroups[5] and MonitoringSpaces[15], so they need at least six and sixteen
                // entries.
                for (var stopGroupIndex = 3; stopGroupIndex <= 6; stopGroupIndex++)
                {
                    if (evaluationParameters.StopGroups[stopGroupIndex - 1].IsUsed())
                    {
                        if (evaluationParameters.MonitoringSpaces[(10 + stopGroupIndex) - 1].Activation.Value == evaluationParameters.ActivationByInputValue)
                        {
                            results.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_SafetyStop_NotUsableWithRoomForCustomerInterface", stopGroupIndex.ToString(CultureInfo.CurrentCulture), (10 + stopGroupIndex).ToString(CultureInfo.CurrentCulture)), PlausibilityType.Normal));
                        }
                    }
                }
            }

            return results;
        }

        private void CheckForPalletizer(IList<IPlausibilityResult> errors)
        {
            // Axes are found by NodeNumber rather than list position, and a missing node is
            // skipped. When A4Fix and A5Link are both set and axes 4 and 5 are both monitored, two
            // 4AxPal results are added.
            if (evaluationParameters.A4Fix)
            {
                var axis4 = evaluationParameters.Axes.FirstOrDefault(ax => ax.NodeNumber == 4);
                if (axis4 != null && axis4.MonitoringEnabled.CurrentBoolValue)
                {
                    errors.Add(new PlausibilityResult(!evaluationParameters.A5Link ? new PlausibilityErrorInfo("Plausi_AxisRangeMon_5AxPal") : new PlausibilityErrorInfo("Plausi_AxisRangeMon_4AxPal"), PlausibilityType.Normal));
                }
            }

            if (evaluationParameters.A5Link)
            {
                var axis5 = evaluationParameters.Axes.FirstOrDefault(ax => ax.NodeNumber == 5);
                if (axis5 != null && axis5.MonitoringEnabled.CurrentBoolValue)
                {
                    errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_AxisRangeMon_4AxPal"), PlausibilityType.Normal));
                }
            }
        }

        private void CheckForUsedStopGroups(IList<IPlausibilityResult> errors)
        {
            // Group numbers in the message come from GroupNumber and are formatted with the
            // current culture.
            foreach (var stopGroup in evaluationParameters.StopGroups)
            {
                if (stopGroup.IsUsed())
                {
                    errors.Add(new PlausibilityResult(new PlausibilityErrorInfo("Plausi_SafetyStop_NotAllowedForCustomerInterface", stopGroup.GroupNumber.ToString(CultureInfo.CurrentCulture)), PlausibilityType.Normal));
                }
            }
        }
    }
}
