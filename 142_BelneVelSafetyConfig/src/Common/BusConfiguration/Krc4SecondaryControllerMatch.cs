using System;
using BelneVel.Atoms.Device;

namespace BelneVel.SafetyConfig.Common.BusConfiguration
{
    /// <summary>
    /// Determines whether a given KRC4(.2) device is a valid FSoE secondary.
    /// </summary>
    public class Krc4SecondaryControllerMatch : IKrc4SecondaryControllerMatch
    {
        private ICommunicationInterface comInterface;

        private const uint FsoEMaster8BSecondaryProductCode = 0x71;

        /// <summary>
        /// Requests the FSoE Communication from the Online-Server via its Interface.
        /// </summary>
        public ICommunicationInterface CommunicationInterface
        {
            // Created on first use unless one was already assigned through the internal setter.
            get { return comInterface ?? (comInterface = new CommunicationInterface()); }
            internal set { comInterface = value; }
        }

        /// <summary>
        /// Checks, whether the <paramref name="controller"/> is a KRC4(.2) secondary or not.
        /// This means:
        /// *   If the controller has no FSoE node (checked via: SafetyConfigConstants.FsoeDeviceGuid)
        ///     or the node has another product code, the controller matches.
        /// *   Otherwise, if
        ///     *   FSoE is not activated, the firmware must be at least 8.7.6
        ///     *   FSoE is activated, the secondary support must be confirmed by the communication interface
        /// </summary>
        /// <param name="controller">The device controller to check</param>
        /// <param name="fsoeNode">The FSoE node of the controller, or null if none was found.</param>
        /// <returns>True if the controller matches, otherwise false.</returns>
        public bool Krc4SecondaryMatchesController(IDeviceController controller, out IFieldBusNode fsoeNode)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            // fsoeNode is assigned before any return, so callers receive the node even when the
            // result is false.
            fsoeNode = BusDescriptionMediator.GetFieldBusNodeByDeviceId(controller.FieldBusNodes, 
                SafetyConfigConstants.FsoeDeviceGuid);

            // Without an FSoE node, or with a node of another product code, the controller matches
            // and no further checks apply.
            if (fsoeNode == null || fsoeNode.FieldBusDescription.ProductCode != FsoEMaster8BSecondaryProductCode)
            {
                return true;
            }
            
            // With FSoE activated, only the interface's answer counts and the firmware version is
            // ignored.
            if (CommunicationInterface.IsFsoEActivated(fsoeNode))
            {
                return CommunicationInterface.IsFsoESecondarySupported(controller);
            }

            return new Version(controller.FirmwareVersion) >= new Version(8, 7, 6);
        }
    }
}
