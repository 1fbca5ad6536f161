/*
 * Plausibility rule that fails only when SionSIBStd and ProfiSafe are both selected: both gives
 * false, while either one alone or neither gives true.
 */
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules.CommunicationInterfaceRules
{
    public class HasSibWithoutProfisafeRule : IPlausibilityRule
    {
        private readonly CommunicationDevices devices;

        public HasSibWithoutProfisafeRule(CommunicationDevices devices)
        {
            this.devices = devices;
        }

        public bool Fulfilled()
        {
            return !devices.HasFlag(CommunicationDevices.SionSIBStd) || !devices.HasFlag(CommunicationDevices.ProfiSafe);
        }
    }
}
