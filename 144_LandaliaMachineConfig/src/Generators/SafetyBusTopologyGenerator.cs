/*
 * Builds the safety bus topology document for Sunrise controllers, with one kinematics entry per
 * machine in the context. Within each entry, joints are numbered by axis order. Every drive of an
 * axis may add an actuator device and a position device, taken from its controller bus
 * connections. Each device's GUID comes from a catalog lookup on the PPC safe bus. Incomplete or
 * unknown device references stop generation with a `MadaGenerationException` subtype.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Catalogs.Components;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Files.Safety.BusTopology;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    /// <summary>
    /// Class for generation of <c>SafeMaDaBusTopology.xml</c> files.
    /// </summary>
    public class SafetyBusTopologyGenerator : IMachineConfigFileGenerator
    {
        private readonly IComponentsCatalog components;

        public SafetyBusTopologyGenerator(IComponentsCatalog components)
        {
            this.components = components;
        }

        /// <summary>
        /// Determines whether the safety bus topology generation is required.
        /// </summary>
        /// <param name="generationContext">The machine configuration data.</param>
        /// <returns><c>true</c> if the generation is required; otherwise <c>false</c>.</returns>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext) => generationContext.Controller.IsSunrise();

        /// <summary>
        /// The explicit interface method hands out the typed document, so callers of the class can
        /// use `BusTopologyDocument` directly.
        /// </summary>
        IMachineConfigFile IMachineConfigFileGenerator.Generate(IControllerGenerationContext generationContext)
        {
            return Generate(generationContext);
        }

        /// <inheritdoc />
        public KrcPath GetKrcPath(IControllerGenerationContext generationContext)
        {
            return new KrcPath("CONFIG:/Mada/SafeMaDaBusTopology.xml");
        }

        /// <summary>
        /// Generates a <see cref="BusTopologyDocument"/> from the specified machine configuration data.
        /// </summary>
        /// <param name="generationContext">The machine configuration data.</param>
        /// <returns>The generated <see cref="BusTopologyDocument"/>.</returns>
        public BusTopologyDocument Generate(IControllerGenerationContext generationContext)
        {
            var doc = new BusTopologyDocument();

            // One set is shared by all machines in this document, so `GetSuffix` sees every name
            // already given out during this call.
            var nameSuffixes = new HashSet<string>();
            foreach (MachineVariant machine in generationContext.AllMachines)
            {
                KinematicsElement kinematics = doc.BusTopology.CreateKinematics();
                doc.BusTopology.Kinematics.Add(kinematics);

                string name = SafetyKinematicsGenerator.GetName(machine);
                uint suffix = SafetyKinematicsGenerator.GetSuffix(name, nameSuffixes);

                kinematics.KinematicsDescriptor = kinematics.CreateKinematicsDescriptor();
                // The kinematics id is 0 for every machine; entries are told apart by name and
                // suffix.
                kinematics.KinematicsDescriptor.KinematicsId = 0;
                kinematics.KinematicsDescriptor.TrafoName = name;
                kinematics.KinematicsDescriptor.TrafoNameSuffix = suffix;
                // Joint count is the number of axes, matching `jointId`, which advances once per
                // axis.
                kinematics.KinematicsDescriptor.NumberOfJoints = (uint)machine.Axes.Count;
                kinematics.ActuatorData = kinematics.CreateActuatorData();
                kinematics.PositionData = kinematics.CreatePositionData();

                // Joint ids start at 0 for each machine.
                uint jointId = 0;
                foreach (Axis axis in machine.Axes)
                {
                    // All drives of one axis share the same `jointId`. An axis with two drives can
                    // add two actuator entries, both with joint 0.
                    foreach (Drive driveElement in axis.GetAllDrives())
                    {
                        // Materialized once because the array is searched twice below.
                        var controllerBusConnections = generationContext.GetControllerBusConnections(machine, axis, driveElement)
                            .ToArray();

                        // Only the first connection of each type is used; further actuator
                        // connections for the same drive are ignored.
                        var actuatorConnection = controllerBusConnections.FirstOrDefault(r => r.Type == ControllerBusConnectionType.SafetyActuator);
                        if (actuatorConnection != null)
                        {
                            SafetyDevice device = this.GetControllerBusSafetyDevice(actuatorConnection.TargetDevice);
                            // The channel comes from the connection's target device, and the GUID
                            // from the catalog entry.
                            CreateActuatorEntry(kinematics.ActuatorData, jointId, (uint?)actuatorConnection.TargetDevice.ChannelIndex, device.DeviceGuid);
                        }

                        var positionConnection = controllerBusConnections.FirstOrDefault(r => r.Type == ControllerBusConnectionType.SafetyPosition);
                        if (positionConnection != null)
                        {
                            SafetyDevice device = this.GetControllerBusSafetyDevice(positionConnection.TargetDevice);
                            CreatePositionEntry(kinematics.PositionData, jointId, (uint?)positionConnection.TargetDevice.ChannelIndex, device.DeviceGuid);
                        }
                    }

                    // Incremented after all drives of the axis, so the next axis gets the next
                    // joint id even if this one added no entries.
                    jointId++;
                }
            }

            return doc;
        }

        private static void CreateActuatorEntry(AxisActuatorDevicesElement actuatorData, uint jointId, uint? channel, string guid)
        {
            ActuatorDeviceElement device = actuatorData.CreateActuatorDevice();
            device.JointId = jointId;
            device.Channel = channel;
            // GUIDs are written in upper case whatever case the catalog returns.
            device.Guid = guid.ToUpperInvariant();
            actuatorData.ActuatorDevices.Add(device);
        }

        private static void CreatePositionEntry(AxisPositionDevicesElement positionData, uint jointId, uint? channel, string guid)
        {
            PositionDeviceElement device = positionData.CreatePositionDevice();
            device.JointId = jointId;
            device.Channel = channel;
            device.Guid = guid.ToUpperInvariant();
            positionData.PositionDevices.Add(device);
        }

        /// <summary>
        /// Resolves a bus device reference to its catalog entry for the `PpcSafe` bus instance. It
        /// throws instead of returning null, so callers can use the result directly.
        /// </summary>
        private SafetyDevice GetControllerBusSafetyDevice(DeviceReference deviceReference)
        {
            // All three of product code, vendor id and occurrence are needed for the lookup; any
            // one missing ends generation with a missing-data exception.
            if (deviceReference.ProductCode == null || deviceReference.VendorId == null || deviceReference.Occurence == null)
            {
                throw new MadaGenerationMissingDataException($"Incomplete device reference.");
            }

            SafetyDevice safetyDevice = this.components.GetSafetyDevice(deviceReference.ProductCode.Value, deviceReference.VendorId.Value, deviceReference.Occurence.Value, BusInstance.PpcSafe);
            // A complete reference the catalog does not know raises an exception that carries the
            // vendor id and product code.
            if (safetyDevice == null)
            {
                throw new MadaGenerationUnknownDeviceException($"The device with the vendor id {deviceReference.VendorId.Value} and the product code {deviceReference.ProductCode.Value} is an unknown safety device.", deviceReference.VendorId.Value, deviceReference.ProductCode.Value);
            }

            return safetyDevice;
        }
    }
}
