/*
 * Plausibility rule that fails only when SionSIBStd and FSoE are both selected: both gives false,
 * while either one alone or neither gives true.
 */
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules.CommunicationInterfaceRules
{
    public class HasSibWithoutFsoeRule : IPlausibilityRule
    {
        private readonly CommunicationDevices devices;

        public HasSibWithoutFsoeRule(CommunicationDevices devices)
        {
            this.devices = devices;
        }

        public bool Fulfilled()
        {
            return !devices.HasFlag(CommunicationDevices.SionSIBStd) || !devices.HasFlag(CommunicationDevices.FSoE);
        }
    }
}
