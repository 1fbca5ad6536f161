/*
 * Builds the axis dynamics document for CONFIG:/Mada/AxisData.xml. The document holds per-axis
 * dynamic data, an optional platform and, on KSS9 controllers, one chain entry per machine.
 * Generate picks the path by firmware version. Versions from 8.0.0 up to but not including 9.0.0
 * scan every machine in the context; all other versions use the machine list from
 * DynamicDataMachine. Both paths use ComputeCustomMasses, which swaps in mass totals from
 * LinearUnitDynamicWeightCalculator for linear units, and SetPlatform. Generate does not call
 * IsGenerationRequired.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Landalia.MachineConfig.Files.AxisData;
using Landalia.MachineConfig.Io;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Generators
{
    public class AxisDataGenerator : IMachineConfigFileGenerator
    {
        /// <summary>
        /// Required on a KSS9 controller for the context's firmware, or when the robot or any
        /// external kinematic has UseDynamicModel true and at least one axis with dynamic data.
        /// GetMachines is lazy, so Any stops at the first match.
        /// </summary>
        public bool IsGenerationRequired(IControllerGenerationContext generationContext)
        {
            return generationContext.Controller.IsKss9(generationContext.FirmwareVersion) ||
                GetMachines(generationContext).Any(IsDynamicModelActivated);
        }

        /// <summary>
        /// The explicit interface member forwards to the internal Generate, which returns the
        /// concrete AxisDataDocument.
        /// </summary>
        Files.IMachineConfigFile IMachineConfigFileGenerator.Generate(IControllerGenerationContext generationContext)
        {
            return Generate(generationContext);
        }

        public KrcPath GetKrcPath(IControllerGenerationContext generationContext)
        {
            // The path is fixed; the context is not read.
            return new KrcPath("CONFIG:/Mada/AxisData.xml");
        }

        internal AxisDataDocument Generate(IControllerGenerationContext generationContext)
        {
            // Example: 8.5.0 takes the legacy path. 7.9.0, 9.0.0 and 10.1.0 all fall through to
            // GenerateNextGeneration, so firmware older than 8 is not treated as legacy.
            if (generationContext.FirmwareVersion >= new Version(8, 0, 0) &&
                generationContext.FirmwareVersion < new Version(9, 0, 0))
                return GenerateLegacy(generationContext);

            return GenerateNextGeneration(generationContext);
        }

        internal AxisDataDocument GenerateLegacy(IControllerGenerationContext generationContext)
        {
            AxisDataDocument axisDataDocument = new AxisDataDocument();

            // Legacy output ignores UseDynamicModel. Every machine in AllMachines with at least
            // one axis carrying DynamicData contributes. Machines without such axes are skipped
            // entirely, including their platform.
            foreach (var machineVariant in generationContext.AllMachines.Where(m => m.Axes.Any(ContainsDynamicData)))
            {
                foreach (var axis in machineVariant.Axes.Where(ContainsDynamicData))
                {
                    var dynamicData = ComputeCustomMasses(generationContext, machineVariant, axis);

                    // Each axis element is keyed by the controller axis number from the context,
                    // not by the axis's position within its machine.
                    axisDataDocument.DynDat.Axis.Add(dynamicData.ToAxisElement(generationContext.GetKrcAxisNumber(axis)));
                }

                // SetPlatform assigns a single Platform property, so a later robot overwrites the
                // platform set by an earlier one.
                if (machineVariant.IsRobot() && machineVariant.RobotProperties != null)
                {
                    SetPlatform(machineVariant, axisDataDocument);
                }
            }

            return axisDataDocument;
        }

        /// <summary>
        /// Returns the axis's own DynamicData object unless the machine is a linear unit with
        /// metadata. In that case the masses are written into the object returned by Clone rather
        /// than into axis.DynamicData. Every axis of such a linear unit receives the same two
        /// machine-wide totals, because TryGetCustomMasses looks only at the machine.
        /// </summary>
        private static DynamicData ComputeCustomMasses(IControllerGenerationContext generationContext,
            MachineVariant machineVariant, Axis axis)
        {
            if (TryGetCustomMasses(generationContext, machineVariant, out var geometryMass, out var loadMass))
            {
                var dynamicData = axis.DynamicData.Clone();
                dynamicData.Geometry.Mass = geometryMass;
                dynamicData.AdditionalLoad.Weight = loadMass;
                return dynamicData;
            }

            return axis.DynamicData;
        }

        private static bool ContainsDynamicData(Axis axis)
        {
            return axis.DynamicData != null;
        }

        private static AxisDataDocument GenerateNextGeneration(IControllerGenerationContext generationContext)
        {
            AxisDataDocument axisDataDocument = new AxisDataDocument();

            // Which machines appear, and their chain numbers, come from DynamicDataMachine. A
            // listed machine is visited even when none of its axes has dynamic data, so it can
            // still add a platform and a chain.
            var dynamicDataMachines = DynamicDataMachine.GetDynamicDataMachines(generationContext);
            foreach (var dynamicDataMachine in dynamicDataMachines)
            {
                var machineVariant = dynamicDataMachine.Machine;

                foreach (var axis in machineVariant.Axes.Where(ContainsDynamicData))
                {
                    var dynamicData = ComputeCustomMasses(generationContext, machineVariant, axis);

                    axisDataDocument.DynDat.Axis.Add(dynamicData.ToAxisElement(generationContext.GetKrcAxisNumber(axis)));
                }

                if (dynamicDataMachine.IsRobot && machineVariant.RobotProperties != null)
                {
                    SetPlatform(machineVariant, axisDataDocument);
                }

                // Chains are written only for KSS9; on other firmware this path emits axis and
                // platform data only.
                if (generationContext.Controller.IsKss9(generationContext.FirmwareVersion))
                {
                    SetChain(machineVariant, dynamicDataMachine.ChainNumber, axisDataDocument);
                }
            }

            return axisDataDocument;
        }

        /// <summary>
        /// Zero mass, centre-of-mass frame and inertia, used when the robot has no default flange
        /// load.
        /// </summary>
        private static DefaultPayloadElement GetDefaultPayload()
        {
            return new DefaultPayloadElement()
            {
                Mass = new MassTypeElement()
                {
                    M = 0.0
                },
                CmFrame = new FrameTypeElement()
                {
                    X = 0.0,
                    Y = 0.0,
                    Z = 0.0,
                    A = 0.0,
                    B = 0.0,
                    C = 0.0
                },
                Inertia = new InertiaTypeElement()
                {
                    Xx = 0.0,
                    Yy = 0.0,
                    Zz = 0.0
                }
            };
        }

        /// <summary>
        /// Copies the weight, the six frame values and the Xx, Yy, Zz inertia from the load;
        /// source.Frame and source.Inertia must be non-null.
        /// </summary>
        private static DefaultPayloadElement GetDefaultPayload(LoadData source)
        {
            return new DefaultPayloadElement()
            {
                Mass = new MassTypeElement()
                {
                    M = source.Weight
                },
                CmFrame = new FrameTypeElement()
                {
                    X = source.Frame.X,
                    Y = source.Frame.Y,
                    Z = source.Frame.Z,
                    A = source.Frame.A,
                    B = source.Frame.B,
                    C = source.Frame.C
                },
                Inertia = new InertiaTypeElement()
                {
                    Xx = source.Inertia.Xx,
                    Yy = source.Inertia.Yy,
                    Zz = source.Inertia.Zz
                }
            };
        }

        /// <summary>
        /// Yields the robot first, then the external kinematics in context order.
        /// </summary>
        private static IEnumerable<MachineVariant> GetMachines(IControllerGenerationContext generationContext)
        {
            yield return generationContext.Robot;

            foreach (var externalKinematic in generationContext.ExternalKinematics)
            {
                yield return externalKinematic;
            }
        }

        /// <summary>
        /// All-zero fallback used when no static rigid body is configured.
        /// </summary>
        private static StaticRigidBodyElement GetStaticRigidBody()
        {
            return new StaticRigidBodyElement()
            {
                Mass = new MassTypeElement()
                {
                    M = 0.0
                },
                CmFrame = new FrameTypeElement()
                {
                    X = 0.0,
                    Y = 0.0,
                    Z = 0.0,
                    A = 0.0,
                    B = 0.0,
                    C = 0.0
                },
                Inertia = new InertiaTypeElement()
                {
                    Xx = 0.0,
                    Yy = 0.0,
                    Zz = 0.0
                }
            };
        }

        /// <summary>
        /// Same field-by-field copy as the payload overload, into a StaticRigidBodyElement; Frame
        /// and Inertia must be non-null.
        /// </summary>
        private static StaticRigidBodyElement GetStaticRigidBody(LoadData source)
        {
            return new StaticRigidBodyElement()
            {
                Mass = new MassTypeElement()
                {
                    M = source.Weight
                },
                CmFrame = new FrameTypeElement()
                {
                    X = source.Frame.X,
                    Y = source.Frame.Y,
                    Z = source.Frame.Z,
                    A = source.Frame.A,
                    B = source.Frame.B,
                    C = source.Frame.C
                },
                Inertia = new InertiaTypeElement()
                {
                    Xx = source.Inertia.Xx,
                    Yy = source.Inertia.Yy,
                    Zz = source.Inertia.Zz
                }
            };
        }

        /// <summary>
        /// A missing CommonProperties, an unset UseDynamicModel or false all count as off. When it
        /// is on, the machine still needs at least one axis with DynamicData.
        /// </summary>
        private static bool IsDynamicModelActivated(MachineVariant machine)
        {
            if (machine.CommonProperties == null ||
                !machine.CommonProperties.UseDynamicModel.HasValue ||
                machine.CommonProperties.UseDynamicModel.Value == false)
                return false;

            return machine.Axes.Any(ContainsDynamicData);
        }

        private static void SetChain(MachineVariant machineVariant, int chainNumber, AxisDataDocument axisDataDocument)
        {
            // CreateChain only builds the element; it joins the document at the Add at the end.
            var chain = axisDataDocument.DynDat.CreateChain();
            chain.Number = chainNumber;
            chain.MachineName = machineVariant.GetSystemName();

            // The ?. covers machines without RobotProperties, such as external kinematics, which
            // then get the zero payload.
            chain.DefaultPayload = machineVariant.RobotProperties?.DefaultFlangeLoadData != null
                ? GetDefaultPayload(machineVariant.RobotProperties.DefaultFlangeLoadData)
                : GetDefaultPayload();

            chain.StaticRigidBody = machineVariant.RobotProperties?.StaticRigidBody != null
                ? GetStaticRigidBody(machineVariant.RobotProperties.StaticRigidBody)
                : GetStaticRigidBody();

            axisDataDocument.DynDat.Chains.Add(chain);
        }

        private static void SetPlatform(MachineVariant machineVariant, AxisDataDocument axisDataDocument)
        {
            // Callers check RobotProperties for null first. A missing DynamicData or Platform
            // leaves any platform already in the document untouched.
            if (machineVariant.RobotProperties.DynamicData?.Platform != null)
            {
                axisDataDocument.DynDat.Platform =
                    machineVariant.RobotProperties.DynamicData.Platform.ToPlatformElement();
            }
        }

        private static bool TryGetCustomMasses(IControllerGenerationContext generationContext, MachineVariant machine,
            out double geometryMass, out double additionalLoadMass)
        {
            // The out values are zeroed so that the false returns report zero masses.
            geometryMass = 0.0;
            additionalLoadMass = 0.0;

            // Only linear units whose calculator finds metadata get custom totals; any other
            // machine keeps its stored dynamic data.
            if (!machine.IsLinearUnit())
                return false;

            var calculator = new LinearUnitDynamicWeightCalculator(generationContext, machine);
            if (!calculator.HasLinearUnitMetadata())
                return false;

            geometryMass = calculator.GetTotalGeometryMass();
            additionalLoadMass = calculator.GetTotalAdditionalLoadMass();
            return true;
        }
    }
}
