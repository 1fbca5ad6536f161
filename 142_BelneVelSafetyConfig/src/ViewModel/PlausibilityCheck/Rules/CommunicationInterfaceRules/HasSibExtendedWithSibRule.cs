/*
 * Plausibility rule that requires SionSIBStd whenever SionSIBExt is selected, except for the
 * KRC4RoboTeamChecker controller subtype, which always passes.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules.CommunicationInterfaceRules
{
    public class HasSibExtendedWithSibRule : IPlausibilityRule
    {
        private readonly IDeviceController deviceController;
        private readonly CommunicationDevices devices;

        /// <summary>
        /// A null controller throws, because Fulfilled needs the controller for its subtype check.
        /// </summary>
        public HasSibExtendedWithSibRule(IDeviceController deviceController, CommunicationDevices devices)
        {
            if (deviceController == null)
            {
                throw new ArgumentNullException(@"deviceController");
            }

            this.deviceController = deviceController;
            this.devices = devices;
        }

        public bool Fulfilled()
        {
            if (DeviceControllerTypeParser.GetControllerSubtype(deviceController) == ControllerSubtype.KRC4RoboTeamChecker)
            {
                return true;
            }

            // SionSIBExt alone gives false; SionSIBExt | SionSIBStd gives true, and so does any
            // selection without SionSIBExt.
            return !devices.HasFlag(CommunicationDevices.SionSIBExt) || devices.HasFlag(CommunicationDevices.SionSIBStd);
        }
    }
}
