/*
 * Builds plausibility rules by type. CreateRule<T> compares T with each known rule class and
 * returns a new instance bound to the controller and device selection the factory holds. Only the
 * two rules that inspect the controller receive it; the others get the device flags alone.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules.CommunicationInterfaceRules;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules
{
    public class PlausibilityRuleFactory : IPlausibilityRuleFactory
    {
        private readonly IDeviceController deviceController;
        private readonly CommunicationDevices devices;

        /// <summary>
        /// Rejecting a null controller here raises the error when the factory is built, before any
        /// rule that needs the controller is created.
        /// </summary>
        public PlausibilityRuleFactory(IDeviceController deviceController, CommunicationDevices devices)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(@"deviceController");
            }

            this.deviceController = deviceController;
            this.devices = devices;
        }

        /// <summary>
        /// Matching uses the exact type, so a subclass of a listed rule, or any unlisted rule type,
        /// yields null, and callers must handle that. Each call returns a new rule instance.
        /// </summary>
        public IPlausibilityRule CreateRule<T>() where T : IPlausibilityRule
        {
            if (typeof(T) == typeof(HasAnySafetyInterfaceRule))
            {
                return new HasAnySafetyInterfaceRule(deviceController, devices);
            }

            if (typeof(T) == typeof(HasCipSafetyWithoutFsoeRule))
            {
                return new HasCipSafetyWithoutFsoeRule(devices);
            }

            if (typeof(T) == typeof(HasProfisafeWithoutCipSafetyRule))
            {
                return new HasProfisafeWithoutCipSafetyRule(devices);
            }

            if (typeof(T) == typeof(HasProfisafeWithoutFsoeRule))
            {
                return new HasProfisafeWithoutFsoeRule(devices);
            }

            if (typeof(T) == typeof(HasSibExtendedWithSibRule))
            {
                return new HasSibExtendedWithSibRule(deviceController, devices);
            }

            if (typeof(T) == typeof(HasSibWithoutCipSafetyRule))
            {
                return new HasSibWithoutCipSafetyRule(devices);
            }

            if (typeof(T) == typeof(HasSibWithoutFsoeRule))
            {
                return new HasSibWithoutFsoeRule(devices);
            }

            if (typeof(T) == typeof(HasSibWithoutProfisafeRule))
            {
                return new HasSibWithoutProfisafeRule(devices);
            }

            return null;
        }
    }
}
