/*
 * Turns an object-store domain object for a device controller into a ProfiSafe device
 * configuration, paired with the controller's firmware version. Map casts the object and takes the
 * first field bus node whose name starts with the PROFINET prefix. It then checks that node's
 * UseDeviceStack flag; if there is no node, or the flag is false, the result is NoProfiSafe. If
 * the stack is on, an explicit ProfiSafeMode property wins. Without one, the integer in
 * NumberOfSafeIOs is used instead. A required property that is missing or cannot be parsed raises
 * SafetyBusconfigException.
 */
namespace BelneVel.SafetyBusconfigService.Infrastructure.DataMapper
{
    using System;
    using System.Linq;
    using Syritia.ObjectStore.DomainObjects;
    using Atoms;
    using Atoms.Device;
    using Domain;

    internal class ProfiSafeDeviceConfigurationMapper :
             IProfiSafeDeviceConfigurationMapper,
             IObjectStoreMapper<IProfiSafeDeviceConfiguration>
    {
        private const string NumberOfSafeIOsAtFieldBusNode = "NumberOfSafeIOs";

        /// <summary>
        /// Matched with StartsWith, so any node name that begins with this text qualifies, and only
        /// the first such node is examined.
        /// </summary>
        private const string ProfinetFieldBusNodeAtController = "FieldBusNodes#PROFINET";

        private const string ProfiSafeModeAtFieldBusNode = "ProfiSafeMode";

        private const string UseDeviceStackAtFieldBusNode = "UseDeviceStack";
        public IProfiSafeDeviceConfiguration Map(IDomainObject domainObject)
        {
            var deviceController = domainObject as IDeviceController;
            if (deviceController == null)
            {
                throw new SafetyBusconfigException("The objectstore element is not of type 'IDeviceController'!");
            }

            var profinetFieldBusNode = deviceController.FieldBusNodes.
                                          FirstOrDefault(fbn => fbn.Name.StartsWith(ProfinetFieldBusNodeAtController));

            // Short-circuit order matters: StackIsActivated is reached only when a node exists,
            // and it throws if that node lacks UseDeviceStack.
            if (profinetFieldBusNode == null || !this.StackIsActivated(profinetFieldBusNode))
            {
                // The firmware string must parse as a System.Version, such as "8.3", or the
                // Version constructor throws.
                return new ProfiSafeDeviceConfiguration(ProfiSafeMode.NoProfiSafe, new Version(deviceController.FirmwareVersion));
            }

            ProfiSafeMode profiSafeMode;
            // TryGetProfiSafeMode returns false only when the property is absent; a present but
            // unknown value throws instead of falling through to the safe-IO count.
            if (this.TryGetProfiSafeMode(profinetFieldBusNode, out profiSafeMode))
            {
                return new ProfiSafeDeviceConfiguration(profiSafeMode, new Version(deviceController.FirmwareVersion));
            }

            // Reached only with the stack activated and no ProfiSafeMode property, so
            // NumberOfSafeIOs becomes mandatory here.
            return new ProfiSafeDeviceConfiguration(this.GetNumberOfSafeIOs(profinetFieldBusNode), new Version(deviceController.FirmwareVersion));
        }

        private int GetNumberOfSafeIOs(IFieldBusNode profinetFieldBusNode)
        {
            IPropertyDescription isSafeIOProperty;
            if (!profinetFieldBusNode.PropertiesRoot.TryGetProperty(NumberOfSafeIOsAtFieldBusNode, out isSafeIOProperty))
            {
                throw new SafetyBusconfigException("The property 'NumberOfSafeIOs' was not found!");
            }

            int numberOfSafeIOs;
            // The property value is parsed through its string form: "3" gives 3, while "3.0" or an
            // empty value throws.
            if (!int.TryParse(isSafeIOProperty.Value.ToString(), out numberOfSafeIOs))
            {
                throw new SafetyBusconfigException(string.Format("The value '{0}' of property '{1}' is not an integer number'!", isSafeIOProperty.Value, NumberOfSafeIOsAtFieldBusNode));
            }

            return numberOfSafeIOs;
        }

        private bool StackIsActivated(IFieldBusNode profinetFieldBusNode)
        {
            IPropertyDescription stackIsActivatedProperty;
            if (!profinetFieldBusNode.PropertiesRoot.TryGetProperty(UseDeviceStackAtFieldBusNode, out stackIsActivatedProperty))
            {
                throw new SafetyBusconfigException("The property 'UseDeviceStack' was not found!");
            }

            bool result;
            // bool.TryParse accepts "True" or "false" in any letter case; "1" or "yes" fails and
            // raises the exception.
            if (!bool.TryParse(stackIsActivatedProperty.Value.ToString(), out result))
            {
                throw new SafetyBusconfigException(string.Format("The value '{0}' of property '{1}' is not a bool value!", stackIsActivatedProperty.Value, UseDeviceStackAtFieldBusNode));
            }

            return result;
        }

        private bool TryGetProfiSafeMode(IFieldBusNode profinetFieldBusNode, out ProfiSafeMode profiSafeMode)
        {
            IPropertyDescription profiSafeModeProperty;
            if (!profinetFieldBusNode.PropertiesRoot.TryGetProperty(ProfiSafeModeAtFieldBusNode, out profiSafeModeProperty))
            {
                // The out value must be assigned even on failure; Map ignores it when false is
                // returned.
                profiSafeMode = ProfiSafeMode.NoProfiSafe;
                return false;
            }

            // Enum.TryParse matches member names case-sensitively, and it also accepts numeric
            // strings such as "7" even when no member has that value.
            if (!Enum.TryParse(profiSafeModeProperty.Value.ToString(), out profiSafeMode))
            {
                throw new SafetyBusconfigException(string.Format("The value '{0}' of property '{1}' is not known within enumeration '{2}'!", profiSafeModeProperty.Value, ProfiSafeModeAtFieldBusNode, ProfiSafeModeAtFieldBusNode));
            }

            return true;
        }
    }
}
