/*
 * Plausibility rule that fails only when ProfiSafe and FSoE are both selected: ProfiSafe | FSoE
 * gives false, while either one alone or neither gives true.
 */
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules.CommunicationInterfaceRules
{
    public class HasProfisafeWithoutFsoeRule : IPlausibilityRule
    {
        private readonly CommunicationDevices devices;

        public HasProfisafeWithoutFsoeRule(CommunicationDevices devices)
        {
            this.devices = devices;
        }

        public bool Fulfilled()
        {
            return !devices.HasFlag(CommunicationDevices.ProfiSafe) || !devices.HasFlag(CommunicationDevices.FSoE);
        }
    }
}
