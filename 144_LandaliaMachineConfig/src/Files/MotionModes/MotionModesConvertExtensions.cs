/*
 * Converts motion-mode settings between the MachineVariant model and the MotionModes XML element
 * wrappers, in both directions. Writing starts at ToMotionModesDeviceElement, which builds the
 * Path and Dynamic sections, and for firmware 8.6.6 or later the Eco section; each section merges
 * machine-wide values with per-axis entries numbered by the axis's 1-based position in
 * machine.Axes. Reading starts at ToMotionModes and the public per-axis converters, which turn
 * elements back into model objects. Each converter maps a null input to null. Enum values pass
 * between the file and model enums by member name through Enum.Parse, and the model enum's default
 * value means that no adaption is written.
 */
using System;
using System.Linq;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Files.MotionModes
{
    public static class MotionModesConvertExtensions
    {
        /// <summary>
        /// Builds the Device element for one machine. firmwareVersion decides which sections and
        /// fields are emitted, so the same model can give different files for different firmware.
        /// </summary>
        public static DeviceElement ToMotionModesDeviceElement(this MachineVariant machine, System.Version firmwareVersion)
        {
            // TrafoName falls back to the machine name when the robot properties or their
            // TrafoName are missing.
            var deviceElement = new DeviceElement
            {
                TrafoName = machine.RobotProperties?.TrafoName ?? machine.Name,
            };
            // Without machine-level motion modes no section is written at all, even if some axes
            // carry motion-mode data. The element then holds only TrafoName.
            if (machine.RobotProperties?.MotionModes == null)
            {
                return deviceElement;
            }

            // Each section converter returns null when neither the machine nor any axis has data
            // for it, which leaves that child unset.
            deviceElement.MotionModePath = machine.ToMotionModePathElement(firmwareVersion);
            deviceElement.MotionModeDynamic = machine.ToMotionModeDynamicElement();
            // System.Version compares component by component, so 8.6.6 and 8.7.0 include Eco while
            // 8.6.5 does not. A two-part 8.6 also does not, because its undefined build sorts
            // below 6.
            if (firmwareVersion >= new System.Version(8, 6, 6))
            {
                deviceElement.MotionModeEco = machine.ToMotionModeEcoElement();
            }

            return deviceElement;
        }

        /// <summary>
        /// Reads the three sections back into one model object, and each missing section becomes a
        /// null property. deviceElement must not be null because its members are accessed directly.
        /// </summary>
        public static Model.MotionModes ToMotionModes(this DeviceElement deviceElement)
        {
            var motionModes = new Model.MotionModes
            {
                Path = deviceElement.MotionModePath.ToMotionModePath(),
                Dynamic = deviceElement.MotionModeDynamic.ToMotionModeDynamic(),
                Eco = deviceElement.MotionModeEco.ToMotionModeEco()
            };
            return motionModes;
        }

        /// <summary>
        /// Reads one axis's Path entry. Gear friction, damper and spring come only from under a
        /// Gear element, and motor friction only from Motor.Friction. Parts that are absent leave
        /// the model properties at their defaults.
        /// </summary>
        public static AxisMotionModePath ToAxisMotionModePath(this PathAxisElement pathElement)
        {
            if (pathElement == null)
            {
                return null;
            }

            var path = new AxisMotionModePath
            {
                EkoActive = pathElement.EkoActive,
            };
            if (pathElement.Gear != null)
            {
                if (pathElement.Gear.Friction != null)
                {
                    path.GearFrictionViscous = pathElement.Gear.Friction.Viscous;
                    path.GearFrictionStatic = pathElement.Gear.Friction.StaticValue;
                    path.GearFrictionSteepness = pathElement.Gear.Friction.Steepness;
                }

                // Damper and Spring may be absent, and their converters return null in that case.
                path.GearDamper = pathElement.Gear.Damper.ToAxisMotionModePathDamper();
                path.GearSpring = pathElement.Gear.Spring.ToAxisMotionModePathSpring();
            }

            if (pathElement.Motor?.Friction != null)
            {
                path.MotorFrictionViscous = pathElement.Motor.Friction.Viscous;
                path.MotorFrictionStatic = pathElement.Motor.Friction.StaticValue;
                path.MotorFrictionSteepness = pathElement.Motor.Friction.Steepness;
            }

            return path;
        }

        /// <summary>
        /// Maps a damper element to the model. A missing Adaption, or a missing type inside it,
        /// gives the model enum's default value, which means no adaption.
        /// </summary>
        public static AxisMotionModePathDamper ToAxisMotionModePathDamper(this DamperElement damperElement)
        {
            if (damperElement == null)
            {
                return null;
            }
            AxisMotionModePathDamper result = new AxisMotionModePathDamper
            {
                Damping = damperElement.Damping,
                Type = damperElement.Adaption?.Type.ToMotionModesFilesDamperAdaptionType() ?? default,
            };
            return result;
        }

        /// <summary>
        /// Copies the four spring parameters unchanged and converts the optional Adaption child,
        /// which stays null when absent.
        /// </summary>
        public static AxisMotionModePathSpring ToAxisMotionModePathSpring(this SpringElement springElement)
        {
            if (springElement == null)
            {
                return null;
            }
            AxisMotionModePathSpring result = new AxisMotionModePathSpring
            {
                WidthSpline = springElement.WidthSpline,
                OffsetHighload = springElement.OffsetHighLoad,
                StiffnessLowLoad = springElement.StiffnessLowLoad,
                StiffnessHighLoad = springElement.StiffnessHighLoad,
                Adaption = springElement.Adaption?.ToMotionModesSpringAdaption()
            };
            return result;
        }

        /// <summary>
        /// Reads an axis's Dynamic entry. The torque characteristic line and the damper and spring
        /// adaptions come from Gear, and the dynamic limit comes from Motor.DynamicLimits.S. Each
        /// missing level leaves its property null or at its default.
        /// </summary>
        public static AxisMotionModeDynamic ToAxisMotionModeDynamic(this DynamicAxisElement dynamicElement)
        {
            if (dynamicElement == null)
            {
                return null;
            }

            var dynamic = new AxisMotionModeDynamic();

            DynamicGearElement gear = dynamicElement.Gear;
            if (gear != null)
            {
                dynamic.TorqueCharLine = gear.TorqueCharLine.ToMotionModesTorqueCharLine();
                dynamic.GearDamperAdaption = gear.Damper?.Adaption?.Type.ToMotionModesFilesDamperAdaptionType()
                                             ?? default;
                // Adaption may be null here; the extension converter accepts a null receiver and
                // returns null.
                dynamic.GearSpringAdaption = gear.Spring?.Adaption.ToMotionModesSpringAdaption();
            }

            dynamic.MotorDynamicLimits = dynamicElement.Motor?.DynamicLimits?.S;

            return dynamic;
        }

        /// <summary>
        /// Reads an axis's Eco entry. Both reduction levels are taken only when Scaling and
        /// ReductionLevel exist; otherwise an empty AxisMotionModeEco is returned, not null.
        /// </summary>
        public static AxisMotionModeEco ToAxisMotionModeEco(this EcoAxisElement ecoElement)
        {
            if (ecoElement == null)
            {
                return null;
            }

            var eco = new AxisMotionModeEco();
            ScalingElement scaling = ecoElement.Scaling;
            if (scaling?.ReductionLevel != null)
            {
                eco.ReductionLevelEcoVelocity = scaling.ReductionLevel.Velocity;
                eco.ReductionLevelEcoAcceleration = scaling.ReductionLevel.Acceleration;
            }

            return eco;
        }

        /// <summary>
        /// Copies the seven X and seven Y points of the characteristic line. Either axis element
        /// may be missing, and its seven model values then keep their defaults.
        /// </summary>
        private static AxisMotionModeDynamicTorqueCharLine ToMotionModesTorqueCharLine(this TorqueCharLineElement torqueCharLineElement)
        {
            if (torqueCharLineElement == null)
            {
                return null;
            }

            var line = new AxisMotionModeDynamicTorqueCharLine();
            if (torqueCharLineElement.XAxis != null)
            {
                line.X1 = torqueCharLineElement.XAxis.X1;
                line.X2 = torqueCharLineElement.XAxis.X2;
                line.X3 = torqueCharLineElement.XAxis.X3;
                line.X4 = torqueCharLineElement.XAxis.X4;
                line.X5 = torqueCharLineElement.XAxis.X5;
                line.X6 = torqueCharLineElement.XAxis.X6;
                line.X7 = torqueCharLineElement.XAxis.X7;
            }

            if (torqueCharLineElement.YAxis != null)
            {
                line.Y1 = torqueCharLineElement.YAxis.Y1;
                line.Y2 = torqueCharLineElement.YAxis.Y2;
                line.Y3 = torqueCharLineElement.YAxis.Y3;
                line.Y4 = torqueCharLineElement.YAxis.Y4;
                line.Y5 = torqueCharLineElement.YAxis.Y5;
                line.Y6 = torqueCharLineElement.YAxis.Y6;
                line.Y7 = torqueCharLineElement.YAxis.Y7;
            }

            return line;
        }

        /// <summary>
        /// Flattens the machine-wide Path section. Each value sits in its own optional child
        /// (NewMotionAcc, NewMotionFlt, SpecialControl) and becomes null when that child is absent.
        /// </summary>
        private static MotionModePath ToMotionModePath(this MotionModePathElement pathElement)
        {
            if (pathElement == null)
            {
                return null;
            }

            var path = new MotionModePath
            {
                Supported = pathElement.Supported,
                CpAcceleration = pathElement.NewMotionAcc?.CpAcceleration,
                Filter = pathElement.NewMotionFlt?.Filter,
                ActivationT1 = pathElement.SpecialControl?.ActivationT1
            };

            return path;
        }

        /// <summary>
        /// Reads the machine-wide Dynamic section, including the old-motion FIR filter weights as
        /// index/weight pairs in document order.
        /// </summary>
        private static MotionModeDynamic ToMotionModeDynamic(this MotionModeDynamicElement dynamicElement)
        {
            if (dynamicElement == null)
            {
                return null;
            }

            var dynamic = new MotionModeDynamic
            {
                Supported = dynamicElement.Supported,
                Filter = dynamicElement.NewMotionFlt?.Filter
            };
            // OldMotion is only created when a FirFilter child exists, so an OldMotion element
            // without one reads back as null.
            if (dynamicElement.OldMotion?.FirFilter != null)
            {
                dynamic.OldMotion = new MotionModeOldMotion();
                foreach (FilterWeightElement item in dynamicElement.OldMotion.FirFilter.FilterWeights)
                {
                    dynamic.OldMotion.FirFilters.Add(new MotionModeFilterWeight
                    {
                        Index = item.Index,
                        Weight = item.Weight
                    });
                }
            }

            return dynamic;
        }

        /// <summary>
        /// Only the Supported flag is kept for Eco at machine level; per-axis reduction levels are
        /// read separately through ToAxisMotionModeEco.
        /// </summary>
        private static MotionModeEco ToMotionModeEco(this MotionModeEcoElement ecoElement)
        {
            if (ecoElement == null)
            {
                return null;
            }
            
            return new MotionModeEco
            {
                Supported = ecoElement.Supported
            };
        }

        /// <summary>
        /// Converts a model damper type to the file enum. The model default means no adaption and
        /// maps to null. Any other value is matched by member name, ignoring case, and Enum.Parse
        /// throws ArgumentException if the file enum has no member of that name.
        /// </summary>
        private static DamperAdaptionType? ToMotionModesDamperAdaptionType(this Model.DamperAdaptionType damperAdaptionType)
        {
            if (damperAdaptionType == default)
            {
                return default;
            }

            return (DamperAdaptionType) Enum.Parse(typeof(DamperAdaptionType), damperAdaptionType.ToString(), true);
        }

        /// <summary>
        /// Uses the same name-based mapping for spring types, with the model default mapping to
        /// null.
        /// </summary>
        private static SpringAdaptionType? ToMotionModesSpringAdaptionType(this Model.SpringAdaptionType springAdaptionType)
        {
            if (springAdaptionType == default)
            {
                return default;
            }

            return (SpringAdaptionType) Enum.Parse(typeof(SpringAdaptionType), springAdaptionType.ToString(), true);
        }

        /// <summary>
        /// Reads a spring adaption. StiffnessLowLoad min and max come from one optional child, and
        /// both are null when that child is absent.
        /// </summary>
        private static AxisMotionModeSpringAdaption ToMotionModesSpringAdaption(this SpringAdaptionElement adaptionElement)
        {
            if (adaptionElement == null)
            {
                return null;
            }
            AxisMotionModeSpringAdaption result = new AxisMotionModeSpringAdaption
            {
                FactorHighLoad = adaptionElement.FactorHighLoad,
                InertiaCalculation = adaptionElement.InertiaCalculation,
                StiffnessLowLoadMin = adaptionElement.StiffnessLowLoad?.Min,
                StiffnessLowLoadMax = adaptionElement.StiffnessLowLoad?.Max,
                Type = adaptionElement.Type.ToMotionModesFilesSpringAdaptionType()
            };

            return result;
        }

        /// <summary>
        /// Converts a file damper type to the model enum. Null becomes the model default; otherwise
        /// ToString on the nullable gives the member name, which is parsed into the model enum
        /// ignoring case.
        /// </summary>
        private static Model.DamperAdaptionType ToMotionModesFilesDamperAdaptionType(this DamperAdaptionType? damperAdaptionType)
        {
            if (damperAdaptionType == null)
            {
                return default;
            }

            return (Model.DamperAdaptionType) Enum.Parse(typeof(Model.DamperAdaptionType), damperAdaptionType.ToString(), true);
        }

        /// <summary>
        /// Converts a file spring type the same way, with null becoming the model default.
        /// </summary>
        private static Model.SpringAdaptionType ToMotionModesFilesSpringAdaptionType(this SpringAdaptionType? springAdaptionType)
        {
            if (springAdaptionType == null)
            {
                return default;
            }

            return (Model.SpringAdaptionType) Enum.Parse(typeof(Model.SpringAdaptionType), springAdaptionType.ToString(), true);
        }

        /// <summary>
        /// Builds the Path section, or returns null when neither the machine nor any axis has path
        /// data. Machine-level values and per-axis entries are filled independently, so either side
        /// may be empty.
        /// </summary>
        private static MotionModePathElement ToMotionModePathElement(this MachineVariant machine, System.Version firmwareVersion)
        {
            MotionModePath motionModePath = machine.RobotProperties?.MotionModes?.Path;
            // All returns true for an empty axis list, so a machine with no axes and no
            // machine-level path data gets no Path section.
            if (motionModePath == null && machine.Axes.All(a => a.MotionModes?.Path == null))
            {
                return null;
            }

            var pathElement = new MotionModePathElement();
            SetMotionModePathMachineValues(pathElement, motionModePath);
            SetMotionModePathAxes(pathElement, machine, firmwareVersion);
            return pathElement;
        }

        /// <summary>
        /// axisNumber is written as given, cast to ulong; callers pass the 1-based position in
        /// machine.Axes. EkoActive is copied unconditionally, while the gear and motor children
        /// appear only when they have friction data.
        /// </summary>
        private static PathAxisElement ToMotionModesPathAxisElement(this Axis axis, int axisNumber, System.Version firmwareVersion)
        {
            AxisMotionModePath motionModePath = axis.MotionModes?.Path;
            if (motionModePath == null)
            {
                return null;
            }

            return new PathAxisElement
            {
                Number = (ulong)axisNumber,
                EkoActive = motionModePath.EkoActive,
                Gear = motionModePath.ToMotionModesPathGearElement(firmwareVersion),
                Motor = motionModePath.ToMotionModesPathMotorElement(firmwareVersion)
            };
        }

        /// <summary>
        /// An axis with Eco data always gets the full Scaling/ReductionLevel chain, even if both
        /// reduction values are null.
        /// </summary>
        private static EcoAxisElement ToMotionModeEcoAxisElement(this Axis axis, int axisNumber)
        {
            AxisMotionModeEco motionModeEco = axis.MotionModes?.Eco;
            if (motionModeEco == null)
            {
                return null;
            }

            return new EcoAxisElement
            {
                Number = (ulong)axisNumber,
                Scaling = new ScalingElement
                {
                    ReductionLevel = new ReductionLevelEcoElement
                    {
                        Velocity = motionModeEco.ReductionLevelEcoVelocity,
                        Acceleration = motionModeEco.ReductionLevelEcoAcceleration
                    }
                }
            };
        }

        /// <summary>
        /// A gear element is produced only if static friction or steepness is set, so a path with
        /// only viscous friction, damper or spring data yields no gear element. Static friction and
        /// steepness are written for every firmware, the rest only from 8.7.1 on. For example, with
        /// firmware 8.7.0, static 0.2 and viscous 0.1, the file gets StaticValue 0.2 and no
        /// Viscous.
        /// </summary>
        private static PathGearElement ToMotionModesPathGearElement(this AxisMotionModePath pathMode, System.Version firmwareVersion)
        {
            if (pathMode == null || (pathMode.GearFrictionStatic == null && pathMode.GearFrictionSteepness == null))
            {
                return null;
            }

            var gear = new PathGearElement
            {
                Friction = new FrictionElement()
            };
            if (pathMode.GearFrictionStatic.HasValue)
            {
                gear.Friction.StaticValue = pathMode.GearFrictionStatic;
            }
            if (pathMode.GearFrictionSteepness.HasValue)
            {
                gear.Friction.Steepness = pathMode.GearFrictionSteepness;
            }
            if (firmwareVersion >= new System.Version("8.7.1"))
            {
                if (pathMode.GearFrictionViscous.HasValue)
                {
                    gear.Friction.Viscous = pathMode.GearFrictionViscous;
                }

                if (pathMode.GearDamper != null)
                {
                    gear.Damper = gear.CreateDamper();
                    gear.Damper.Damping = pathMode.GearDamper.Damping;
                    // A default damper type means no adaption, so the Adaption child is left out
                    // instead of being written empty.
                    if (pathMode.GearDamper.Type != default)
                    {
                        gear.Damper.Adaption = new DamperAdaptionElement
                        {
                            Type = pathMode.GearDamper.Type.ToMotionModesDamperAdaptionType()
                        };
                    }
                }

                if (pathMode.GearSpring != null)
                {
                    gear.Spring = gear.CreateSpring();
                    gear.Spring.OffsetHighLoad = pathMode.GearSpring.OffsetHighload;
                    gear.Spring.StiffnessLowLoad = pathMode.GearSpring.StiffnessLowLoad;
                    gear.Spring.StiffnessHighLoad = pathMode.GearSpring.StiffnessHighLoad;
                    gear.Spring.WidthSpline = pathMode.GearSpring.WidthSpline;
                    // ToSpringAdaptionElement returns null for a missing adaption, which leaves
                    // that child unset.
                    gear.Spring.Adaption = pathMode.GearSpring.Adaption.ToSpringAdaptionElement();
                }
            }
            return gear;
        }

        /// <summary>
        /// Mirrors the gear logic for the motor. The element is emitted only when static friction
        /// or steepness is set, and viscous friction is added only for firmware 8.7.1 and later.
        /// </summary>
        private static PathMotorElement ToMotionModesPathMotorElement(this AxisMotionModePath pathMode, System.Version firmwareVersion)
        {
            if (pathMode == null || (pathMode.MotorFrictionStatic == null && pathMode.MotorFrictionSteepness == null))
            {
                return null;
            }

            var motor = new PathMotorElement
            {
                Friction = new FrictionElement()
            };
            if (pathMode.MotorFrictionStatic.HasValue)
            {
                motor.Friction.StaticValue = pathMode.MotorFrictionStatic;
            }
            if (pathMode.MotorFrictionSteepness.HasValue)
            {
                motor.Friction.Steepness = pathMode.MotorFrictionSteepness;
            }
            if (firmwareVersion >= new System.Version("8.7.1"))
            {
                if (pathMode.MotorFrictionViscous.HasValue)
                {
                    motor.Friction.Viscous = pathMode.MotorFrictionViscous;
                }
            }
            return motor;
        }

        /// <summary>
        /// Builds a per-axis Dynamic entry. Gear is always created for an axis with dynamic data,
        /// possibly empty, while Motor appears only when dynamic limits are set.
        /// </summary>
        private static DynamicAxisElement ToMotionModesDynamicAxisElement(this Axis axis, int axisNumber)
        {
            AxisMotionModeDynamic motionModeDynamic = axis.MotionModes?.Dynamic;
            if (motionModeDynamic == null)
            {
                return null;
            }

            return new DynamicAxisElement
            {
                Number = (ulong)axisNumber,
                Gear = motionModeDynamic.ToMotionModesDynamicGearElement(),
                Motor = motionModeDynamic.ToMotionModesDynamicMotorElement()
            };
        }

        /// <summary>
        /// Rebuilds Gear from the flattened model. The characteristic line is written as full
        /// seven-point X and Y children, the damper only as an adaption type when one is set, and
        /// the spring only as its adaption.
        /// </summary>
        private static DynamicGearElement ToMotionModesDynamicGearElement(this AxisMotionModeDynamic motionModeDynamic)
        {
            if (motionModeDynamic == null)
            {
                return null;
            }

            var gear = new DynamicGearElement();

            if (motionModeDynamic.TorqueCharLine != null)
            {
                gear.TorqueCharLine = new TorqueCharLineElement();
                gear.TorqueCharLine.XAxis = new XAxisElement
                {
                    X1 = motionModeDynamic.TorqueCharLine.X1,
                    X2 = motionModeDynamic.TorqueCharLine.X2,
                    X3 = motionModeDynamic.TorqueCharLine.X3,
                    X4 = motionModeDynamic.TorqueCharLine.X4,
                    X5 = motionModeDynamic.TorqueCharLine.X5,
                    X6 = motionModeDynamic.TorqueCharLine.X6,
                    X7 = motionModeDynamic.TorqueCharLine.X7
                };
                gear.TorqueCharLine.YAxis = new YAxisElement
                {
                    Y1 = motionModeDynamic.TorqueCharLine.Y1,
                    Y2 = motionModeDynamic.TorqueCharLine.Y2,
                    Y3 = motionModeDynamic.TorqueCharLine.Y3,
                    Y4 = motionModeDynamic.TorqueCharLine.Y4,
                    Y5 = motionModeDynamic.TorqueCharLine.Y5,
                    Y6 = motionModeDynamic.TorqueCharLine.Y6,
                    Y7 = motionModeDynamic.TorqueCharLine.Y7
                };
            }

            // A default type means no damper adaption. No Damping value is carried here, so the
            // whole Damper element is skipped.
            if (motionModeDynamic.GearDamperAdaption != default)
            {
                gear.Damper = new DamperElement
                {
                    Adaption = new DamperAdaptionElement
                    {
                        Type = motionModeDynamic.GearDamperAdaption.ToMotionModesDamperAdaptionType()
                    }
                };
            }

            if (motionModeDynamic.GearSpringAdaption != null)
            {
                gear.Spring = new SpringElement
                {
                    Adaption = motionModeDynamic.GearSpringAdaption.ToSpringAdaptionElement()
                };
            }

            return gear;
        }

        /// <summary>
        /// Converts a model spring adaption to its element. The StiffnessLowLoad child is created
        /// only when min or max is set, so an adaption without stiffness limits writes no empty
        /// child.
        /// </summary>
        private static SpringAdaptionElement ToSpringAdaptionElement(this AxisMotionModeSpringAdaption gearSpringAdaption)
        {
            if (gearSpringAdaption == null)
            {
                return null;
            }
            var element = new SpringAdaptionElement();
            element.Type = gearSpringAdaption.Type.ToMotionModesSpringAdaptionType();
            element.FactorHighLoad = gearSpringAdaption.FactorHighLoad;
            element.InertiaCalculation = gearSpringAdaption.InertiaCalculation;
            if (gearSpringAdaption.StiffnessLowLoadMin != null || gearSpringAdaption.StiffnessLowLoadMax != null)
            {
                element.StiffnessLowLoad = new StiffnessLowLoadElement
                {
                    Min = gearSpringAdaption.StiffnessLowLoadMin,
                    Max = gearSpringAdaption.StiffnessLowLoadMax
                };
            }

            return element;
        }

        /// <summary>
        /// Returns null when no limit is set, so no empty Motor element is written.
        /// </summary>
        private static DynamicMotorElement ToMotionModesDynamicMotorElement(this AxisMotionModeDynamic motionModeDynamic)
        {
            if (motionModeDynamic == null || motionModeDynamic.MotorDynamicLimits == null)
            {
                return null;
            }
            return new DynamicMotorElement
            {
                DynamicLimits = new DynamicLimitsElement
                {
                    S = motionModeDynamic.MotorDynamicLimits
                }
            };
        }

        /// <summary>
        /// Builds the Dynamic section, or returns null when neither the machine nor any axis
        /// carries dynamic data.
        /// </summary>
        private static MotionModeDynamicElement ToMotionModeDynamicElement(this MachineVariant machine)
        {
            MotionModeDynamic motionModeDynamic = machine.RobotProperties?.MotionModes?.Dynamic;
            if (motionModeDynamic == null && machine.Axes.All(a => a.MotionModes?.Dynamic == null))
            {
                return null;
            }

            var dynamicElement = new MotionModeDynamicElement();
            SetMotionModeDynamicMachineValues(dynamicElement, motionModeDynamic);
            SetMotionModeDynamicAxes(dynamicElement, machine);
            return dynamicElement;
        }

        private static MotionModeEcoElement ToMotionModeEcoElement(this MachineVariant machine)
        {
            MotionModeEco motionModeEco = machine?.RobotProperties?.MotionModes?.Eco;
            if (motionModeEco == null || machine.Axes.All(a => a.MotionModes?.Eco == null))
            {
                return null;
            }

            var ecoElement = new MotionModeEcoElement();
            if (motionModeEco.Supported.HasValue)
            {
                ecoElement.Supported = motionModeEco.Supported;
            }

            // i runs from 1 to Count, so it serves as the 1-based axis number while i - 1 indexes
            // the list.
            for (var i = 1; i <= machine.Axes.Count; i++)
            {
                Axis axis = machine.Axes[i - 1];
                ecoElement.Axes.Add(axis.ToMotionModeEcoAxisElement(i));
            }

            return ecoElement;
        }

        /// <summary>
        /// Copies each machine-wide Path value that is set. An unset value creates no wrapper
        /// element, so the file holds children only for values the model has.
        /// </summary>
        private static void SetMotionModePathMachineValues(MotionModePathElement pathElement, MotionModePath path)
        {
            if (path == null)
            {
                return;
            }

            if (path.Supported.HasValue)
            {
                pathElement.Supported = path.Supported;
            }

            if (path.CpAcceleration.HasValue)
            {
                pathElement.NewMotionAcc = new NewMotionAccElement
                {
                    CpAcceleration = path.CpAcceleration
                };
            }

            if (path.Filter.HasValue)
            {
                pathElement.NewMotionFlt = new NewMotionFltElement
                {
                    Filter = path.Filter
                };
            }

            if (path.ActivationT1.HasValue)
            {
                pathElement.SpecialControl = new SpecialControlElement
                {
                    ActivationT1 = path.ActivationT1
                };
            }
        }

        /// <summary>
        /// Axes without path data are skipped but still advance axisNumber, so file numbers keep
        /// each axis's position. For example, with three axes where only the first and third have
        /// path data, entries 1 and 3 are written.
        /// </summary>
        private static void SetMotionModePathAxes(MotionModePathElement pathElement, MachineVariant machine, System.Version firmwareVersion)
        {
            var axisNumber = 1;
            foreach (Axis axis in machine.Axes)
            {
                if (axis.MotionModes?.Path != null)
                {
                    pathElement.Axes.Add(axis.ToMotionModesPathAxisElement(axisNumber, firmwareVersion));
                }

                axisNumber++;
            }
        }

        /// <summary>
        /// Writes the machine-wide Dynamic values under the same rule as the Path section: only
        /// values that are set get an element.
        /// </summary>
        private static void SetMotionModeDynamicMachineValues(MotionModeDynamicElement dynamicElement, MotionModeDynamic dynamic)
        {
            if (dynamic == null)
            {
                return;
            }

            if (dynamic.Supported.HasValue)
            {
                dynamicElement.Supported = dynamic.Supported;
            }

            if (dynamic.Filter.HasValue)
            {
                dynamicElement.NewMotionFlt = new NewMotionFltElement
                {
                    Filter = dynamic.Filter
                };
            }

            if (dynamic.OldMotion != null)
            {
                dynamicElement.OldMotion = new OldMotionElement();
                // An OldMotion with no filter weights is still written as an empty OldMotion
                // element, without a FirFilter child.
                if (dynamic.OldMotion.FirFilters.Count > 0)
                {
                    dynamicElement.OldMotion.FirFilter = new FirFilterElement();
                    foreach (MotionModeFilterWeight filterWeight in dynamic.OldMotion.FirFilters)
                    {
                        dynamicElement.OldMotion.FirFilter.FilterWeights.Add(new FilterWeightElement
                        {
                            Index = filterWeight.Index,
                            Weight = filterWeight.Weight
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same numbering as the Path axes: the counter advances for every axis, including
        /// those without dynamic data.
        /// </summary>
        private static void SetMotionModeDynamicAxes(MotionModeDynamicElement pathElement, MachineVariant machine)
        {
            var axisNumber = 1;
            foreach (Axis axis in machine.Axes)
            {
                if (axis.MotionModes?.Dynamic != null)
                {
                    pathElement.Axes.Add(axis.ToMotionModesDynamicAxisElement(axisNumber));
                }

                axisNumber++;
            }
        }
    }
}
