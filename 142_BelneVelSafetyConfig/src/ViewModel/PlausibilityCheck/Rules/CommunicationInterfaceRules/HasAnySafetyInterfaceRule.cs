/*
 * Plausibility rule that passes when the selected communication devices include a safety interface
 * the given controller can use. Any safety bus flag is enough; otherwise the accepted device
 * depends on the controller generation and subtype.
 */
using System;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.SafetyConfig.ViewModel.Model;

namespace BelneVel.SafetyConfig.ViewModel.PlausibilityCheck.Rules.CommunicationInterfaceRules
{
    public class HasAnySafetyInterfaceRule : IPlausibilityRule
    {
        private readonly IDeviceController deviceController;
        private readonly CommunicationDevices devices;

        /// <summary>
        /// Only the controller is checked for null, since devices is an enum value.
        /// </summary>
        public HasAnySafetyInterfaceRule(IDeviceController deviceController, CommunicationDevices devices)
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
            // An empty selection fails, and so does SionCIB as the only flag. SionCIB combined
            // with other flags continues; for example, SionCIB | KSP300 on a KR_C5 that is not a
            // micro tower passes at the KSP300 check.
            if (devices == 0 || devices == CommunicationDevices.SionCIB)
            {
                return false;
            }

            if (HasSafetyBusInterface())
            {
                return true;
            }

            if (deviceController.GetControllerGenerationType() == ControllerGenerationType.KR_C5)
            {
                if (DeviceControllerTypeParser.GetControllerSubtype(deviceController) == ControllerSubtype.SUBKRC5MicroTower)
                {
                    return devices.HasFlag(CommunicationDevices.KSP300);
                }

                return devices.HasFlag(CommunicationDevices.KSP300) || devices.HasFlag(CommunicationDevices.KSP600);
            }

            // Generations other than KR_C5 and KR_C4 fail unless a safety bus was already found
            // above.
            if (deviceController.GetControllerGenerationType() == ControllerGenerationType.KR_C4)
            {
                if (DeviceControllerTypeParser.GetControllerSubtype(deviceController) == ControllerSubtype.KRC4Compact ||
                    DeviceControllerTypeParser.GetControllerSubtype(deviceController) == ControllerSubtype.KRC4RoboTeamChecker)
                {
                    return devices.HasFlag(CommunicationDevices.SionCIBSr);
                }

                return devices.HasFlag(CommunicationDevices.SionSIBStd);
            }

            return false;
        }

        /// <summary>
        /// HasFlag is true when all bits of the given member are set, so any one of the three bus
        /// flags is enough.
        /// </summary>
        private bool HasSafetyBusInterface()
        {
            return devices.HasFlag(CommunicationDevices.CIPSafety) || devices.HasFlag(CommunicationDevices.FSoE) ||
                   devices.HasFlag(CommunicationDevices.ProfiSafe);
        }
    }
}
