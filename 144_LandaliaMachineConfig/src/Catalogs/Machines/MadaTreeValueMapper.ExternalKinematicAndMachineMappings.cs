/*
 * Registers the value producers that fill a machine variant and, for non-robot machines, its
 * external kinematic properties. Each registration pairs a target type and a numeric slot with a
 * producer working from the local machine paths and files. Whether the machine is a robot decides
 * which branch is registered and which members get null.
 */
using Google.Protobuf.Collections;
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Model;
using System;
using System.Collections.Generic;
using System.IO;

namespace Landalia.MachineConfig.Catalogs.Machines {
    public partial class MadaTreeValueMapper : ValueMapperBase {
        /// <summary>
        /// Registers nothing for robots, because a robot variant maps its external kinematic slot
        /// to null.
        /// </summary>
        private void RegisterExternalKinematicProperties() {
            if (!IsRobot()) {
                // Uppercases the last segment of the head path and parses it as an enum member
                // name; Enum.Parse throws if no member matches.
                Mappings.RegisterComplete<ExternalKinematicProperties, int>(3, (obj) => (int)Enum.Parse(typeof(ExternalKinematicVariant), Path.GetFileName(LocalAppPaths.PathMachine.Head).ToUpperInvariant()));
                // True when the common KM properties file exists in the machine base folder,
                // otherwise false.
                Mappings.RegisterComplete<ExternalKinematicProperties, bool?>(1, (IProcessorContext context) => XmlFiles.FileExists(Path.Combine(LocalAppPaths.PathMachine.Base, MADAFilenames.CommonPropertiesKMFileName)));
                Mappings.Register<ExternalKinematicProperties>(5, new Func<IProcessorContext, MappingResult>(GetPreferredPosition));
                Mappings.RegisterComplete<ExternalKinematicProperties, LinearUnitMetadata>(4, new Func<IProcessorContext, LinearUnitMetadata>(GetLinearUnitMetadata));
            }
        }

        /// <summary>
        /// Both branches register slots 12 and 14, while slots 18 and 20 are swapped: a robot gets
        /// new RobotProperties and null external kinematics, and any other machine gets the
        /// reverse.
        /// </summary>
        private void RegisterMachineMappings() {
            Mappings.RegisterComplete<MachineVariant, string>(1, (x) => ComputeName(x));
            Mappings.Register<MachineVariant>(10, (x) => ComputeDisplayName(x));
            Mappings.RegisterComplete<MachineVariant, SupplyVoltage>(5, (IProcessorContext c) => ComputeSupplyVoltage());
            Mappings.RegisterComplete<MachineVariant, bool>(9, (x) => ComputeExperimental(x));
            if (IsRobot()) {
                Mappings.Register<MachineVariant>(18, (x) => MappingResult.PartiallyHandled(new RobotProperties()));
                Mappings.RegisterComplete<MachineVariant, ExternalKinematicProperties>(20, (x) => null);
                Mappings.RegisterComplete<MachineVariant, MachineMountingOrientation>(12, (IProcessorContext c) => FromMachineDat<MachineMountingOrientation>("$ROBROOT"));
                Mappings.RegisterComplete<MachineVariant, MachineTransformation>(14, (IProcessorContext cx) => CreateRobotTransformation(cx));
                // For robots, slot 4 of the transformation is always null.
                Mappings.RegisterComplete<MachineTransformation, Frame>(4, (IProcessorContext c) => null);
            }
            else {
                Mappings.RegisterComplete<MachineVariant, RobotProperties>(18, (x) => null);
                Mappings.Register<MachineVariant>(20, (x) => MappingResult.PartiallyHandled(new ExternalKinematicProperties()));
                Mappings.RegisterComplete<MachineVariant, MachineMountingOrientation>(12, (IProcessorContext c) => MachineMountingOrientation.Floor);
                Mappings.RegisterComplete<MachineVariant, MachineTransformation>(14, (IProcessorContext cx) => CreateExternalKinematicTransformation(cx));
                Mappings.RegisterComplete<MachineVariant, IEnumerable<MachineTransformation>>(15, (IProcessorContext cx) => CreateAdditionalExternalKinematicTransformation(cx));
                Mappings.RegisterComplete<MachineVariant, DynamicTransformationDescription>(28, (IProcessorContext cx) => CreateDynamicTransformation(cx));
            }
            // Axis properties
            Mappings.Register<MachineVariant>(22, (x) => CreateAxis(x));
            // Common properties are registered for every machine as a new object returned as
            // partially handled.
            Mappings.Register<MachineVariant>(16,
                (cx) => MappingResult.PartiallyHandled(new MachineCommonProperties()));
        }
    }
}
