/*
 * Plausibility rule that fails only when ProfiSafe and CIPSafety are both selected: ProfiSafe |
 * CIPSafety gives false, while either one alone or neither gives true.
 */
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules.CommunicationInterfaceRules
{
    public class HasProfisafeWithoutCipSafetyRule : IPlausibilityRule
    {
        private readonly CommunicationDevices devices;

        public HasProfisafeWithoutCipSafetyRule(CommunicationDevices devices)
        {
            this.devices = devices;
        }

        public bool Fulfilled()
        {
            return !devices.HasFlag(CommunicationDevices.ProfiSafe) || !devices.HasFlag(CommunicationDevices.CIPSafety);
        }
    }
}
