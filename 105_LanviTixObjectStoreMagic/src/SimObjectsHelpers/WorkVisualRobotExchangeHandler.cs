/*
 * Decides whether two robots can be exchanged by comparing their device controllers. Each
 * controller is obtained from the robot component through its "WoVDeviceControllerSystemPath"
 * property. If either robot has no controller, the exchange is allowed without further checks.
 * Otherwise firmware version, firmware type, controller subtype, supply voltage and option set are
 * compared in that order. The first mismatch sets a resource message as the reason and returns
 * false.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using LanviTix.ProgrammingCore.Exchange;
using TelveVo.Create3D;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices.DeviceControllerServices;
using BelneVel.AtomsServices.ExtensionMethods;
using LanviTix.ObjectStoreMagic.Properties;

namespace LanviTix.ObjectStoreMagic.SimObjectsHelpers
{
    [Export(typeof(IRobotExchangeHandler))]
    internal class WorkVisualRobotExchangeHandler : IRobotExchangeHandler
    {
        public int Priority => 50;

        public bool CanExchange(IRobot robotA, IRobot robotB, out string reason)
        {
            // The reason stays null whenever true is returned.
            reason = null;

            var controllerA = Utils.GetDomainObject<IDeviceController>(robotA.Component, "WoVDeviceControllerSystemPath");
            var controllerB = Utils.GetDomainObject<IDeviceController>(robotB.Component, "WoVDeviceControllerSystemPath");

            // no further checks unless both have a controller
            if (controllerA == null || controllerB == null)
            {
                return true;
            }

            // exchange not possible if versions differ
            if (controllerA.FirmwareVersion != controllerB.FirmwareVersion)
            {
                reason = Resources.ExchangeNotPossibleDifferentVersions
                    + $" ({controllerA.FirmwareVersion}, {controllerB.FirmwareVersion})";
                return false;
            }

            // exchange not possible if firmware types differ
            if (controllerA.FirmwareType != controllerB.FirmwareType)
            {
                reason = Resources.ExchangeNotPossibleDifferentFirmwareTypes
                    + $" ({controllerA.FirmwareType}, {controllerB.FirmwareType})";
                return false;
            }

            // exchange not possible if robot controller subtypes differ
            if (DeviceControllerTypeParser.GetControllerSubtype(controllerA) != DeviceControllerTypeParser.GetControllerSubtype(controllerB))
            {
                reason = Resources.ExchangeNotPossibleDifferentTypes;
                return false;
            }

            // exchange not possible if supply voltage differs
            int? supplyVoltageA = controllerA.GetSupplyVoltage();
            int? supplyVoltageB = controllerB.GetSupplyVoltage();
            if (supplyVoltageA != supplyVoltageB)
            {
                reason = Resources.ExchangeNotPossibleDifferentSupplyVoltage;
                return false;
            }

            // exchange not possible if options differ
            if (!HaveEqualOptions(controllerA, controllerB))
            {
                reason = Resources.ExchangeNotPossibleDifferentOptions;
                return false;
            }

            return true;
        }

        public void Initialize(IRobotExchangeInitializationContext initializationContext)
        {
        }

        public void Exchange(IRobotExchangeContext context)
        {
        }

        public void Cleanup(IRobotExchangeCleanupContext cleanupContext)
        {
        }

        /// <summary>
        /// Null option lists become empty strings, so a controller with no options matches one
        /// whose Options is null.
        /// </summary>
        private static bool HaveEqualOptions(IDeviceController controllerA, IDeviceController controllerB)
        {
            // sort options by identifier because the order may vary
            string sortedOptionsStringA = string.Join(";", controllerA.Options?.Select(o => o.Identifier)?.OrderBy(o => o)?.ToList() ?? (new List<string>()));
            string sortedOptionsStringB = string.Join(";", controllerB.Options?.Select(o => o.Identifier)?.OrderBy(o => o)?.ToList() ?? (new List<string>()));
            return string.Equals(sortedOptionsStringA, sortedOptionsStringB, System.StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
