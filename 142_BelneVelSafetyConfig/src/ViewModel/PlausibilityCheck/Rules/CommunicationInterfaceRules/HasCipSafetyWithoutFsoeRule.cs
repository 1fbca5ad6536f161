/*
 * Plausibility rule that fails only when CIPSafety and FSoE are both selected: CIPSafety | FSoE
 * gives false, while either one alone or neither gives true.
 */
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules.CommunicationInterfaceRules
{
    public class HasCipSafetyWithoutFsoeRule : IPlausibilityRule
    {
        private readonly CommunicationDevices devices;

        public HasCipSafetyWithoutFsoeRule(CommunicationDevices devices)
        {
            this.devices = devices;
        }

        public bool Fulfilled()
        {
            return !devices.HasFlag(CommunicationDevices.CIPSafety) || !devices.HasFlag(CommunicationDevices.FSoE);
        }
    }
}
