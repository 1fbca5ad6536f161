using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Model;

namespace Landalia.MachineConfig.Files.EkoData
{
    /// <summary>
    /// Provides extensions for converting between ekodata and model.
    /// </summary>
    public static class EkoDataConvertExtensions
    {
        /// <summary>
        /// Converts the <see cref="MachineVariant"/> to the <see cref="DeviceElement"/>.
        /// </summary>
        /// <param name="machine">The <see cref="MachineVariant"/>.</param>
        /// <returns>A <see cref="DeviceElement"/>.</returns>
        public static DeviceElement ToEkoDeviceElement(this MachineVariant machine)
        {
            // The machine must not be null: Name and Axes are dereferenced without a check.
            DeviceElement deviceElement = new DeviceElement();
            // Falls back to the machine name when RobotProperties or its TrafoName is null.
            deviceElement.TrafoName = machine.RobotProperties?.TrafoName ?? machine.Name;
            // Global is always written, even when all three values below end up null.
            deviceElement.Global = deviceElement.CreateGlobal();
            // Any missing link in the property chain yields null for that value.
            deviceElement.Global.UseStaticCorrection = machine.RobotProperties?.EkoProperties?.UseStaticCorrection;
            deviceElement.Global.FadeTime = machine.RobotProperties?.EkoProperties?.FadeTime;
            deviceElement.Global.Filter = machine.RobotProperties?.EkoProperties?.Filter;
            // Axis numbers are the 1-based list position. Axes without master EKO data are skipped
            // but still use up their number. With three axes and no data on the second, the output
            // has Number 1 and 3.
            for (int i = 0; i < machine.Axes.Count; i++)
            {
                // A NotSupportedException for more than two drives on any axis ends the whole
                // device conversion.
                AxisElement axis = machine.Axes[i].ToEkoAxisElement(i + 1);
                if (axis != null)
                {
                    deviceElement.Axes.Add(axis);
                }
            }

            return deviceElement;
        }

        /// <summary>
        /// Converts the <see cref="Axis"/> to the <see cref="AxisElement"/>.
        /// </summary>
        /// <param name="axis">The <see cref="Axis"/>.</param>
        /// <param name="axisNumber">The 1-based axis number.</param>
        /// <returns>An <see cref="AxisElement"/> or null if the EKO properties are missing.</returns>
        public static AxisElement ToEkoAxisElement(this Axis axis, int axisNumber)
        {
            // An axis with no master drive, properties or EKO data produces no element; the device
            // converter skips it.
            EkoDriveProperties masterEkoProperties = axis.MasterDrive?.Properties?.Eko;
            if (masterEkoProperties == null)
            {
                return null;
            }

            AxisElement axisElement = new AxisElement();
            axisElement.Active = masterEkoProperties.Active;
            axisElement.Number = axisNumber;
            // The Drivetrain element is always written, even when both Motor and Gear turn out
            // null.
            axisElement.Drivetrain = axisElement.CreateDrivetrain();
            axisElement.Drivetrain.Motor = masterEkoProperties.Motor?.ToEkoMotorElement();
            axisElement.Drivetrain.Gear = masterEkoProperties.Gear?.ToEkoGearElement();

            // The second drive is taken as the slave. A single drive writes no Slave element.
            List<Drive> drives = axis.GetAllDrives().ToList();
            if (drives.Count > 1)
            {
                // More than two drives throws, and the partly built axis element is dropped.
                if (drives.Count > 2)
                {
                    throw new NotSupportedException("Multiple slave drives are not supported.");
                }

                Drive slaveDrive = drives[1];
                EkoDriveProperties slaveEkoProperties = slaveDrive.Properties?.Eko;
                EkoSlaveTension ekoSlaveTension = slaveDrive.SlaveProperties?.EkoTension;
                // Slave is written even when the slave has neither EKO motor data nor tension, so
                // it can be empty.
                axisElement.Drivetrain.Slave = new SlaveElement();
                axisElement.Drivetrain.Slave.Motor = slaveEkoProperties?.Motor?.ToEkoMotorElement();
                axisElement.Drivetrain.Slave.Tension = ekoSlaveTension?.ToEkoTensionElement();
            }

            return axisElement;
        }

        /// <summary>
        /// Converts the <see cref="EkoMotorProperties"/> to the <see cref="MotorElement"/>.
        /// </summary>
        /// <param name="motorProperties">The <see cref="EkoMotorProperties"/>.</param>
        /// <returns>A <see cref="MotorElement"/> or null if the properties are missing.</returns>
        public static MotorElement ToEkoMotorElement(this EkoMotorProperties motorProperties)
        {
            // Because this is an extension method it can be called on null, which returns null.
            if (motorProperties == null)
            {
                return null;
            }

            // Friction is null unless at least one friction value is set.
            return new MotorElement
            {
                Inertia = motorProperties.MotorInertia,
                KtCorrectionFactor = motorProperties.KtCorrectionFactor,
                MaximumTorque = motorProperties.MaximumMotorTorque,
                Friction = motorProperties.ToEkoFrictionElement(),
            };
        }

        /// <summary>
        /// Converts the <see cref="EkoMotorProperties"/> to the <see cref="FrictionElement"/>.
        /// </summary>
        /// <param name="motorProperties">The <see cref="EkoMotorProperties"/>.</param>
        /// <returns>A <see cref="FrictionElement"/> or null if none of the friction values is present.</returns>
        public static FrictionElement ToEkoFrictionElement(this EkoMotorProperties motorProperties)
        {
            // Unlike the public converters above, this dereferences motorProperties without a null
            // check.
            return ToEkoFrictionElement(motorProperties.FrictionStatic, motorProperties.FrictionSteepness, motorProperties.FrictionViscous);
        }

        /// <summary>
        /// Converts the <see cref="EkoGearProperties"/> to the <see cref="FrictionElement"/>.
        /// </summary>
        /// <param name="gearProperties">The <see cref="EkoGearProperties"/>.</param>
        /// <returns>A <see cref="FrictionElement"/> or null if none of the friction values is present.</returns>
        public static FrictionElement ToEkoFrictionElement(this EkoGearProperties gearProperties)
        {
            // gearProperties must not be null here; ToEkoGearElement checks for null before
            // calling this.
            return ToEkoFrictionElement(gearProperties.FrictionStatic, gearProperties.FrictionSteepness, gearProperties.FrictionViscous);
        }

        /// <summary>
        /// Converts the <see cref="EkoGearProperties"/> to the <see cref="GearElement"/>.
        /// </summary>
        /// <param name="gearProperties">The <see cref="EkoGearProperties"/>.</param>
        /// <returns>A <see cref="GearElement"/> or null if the properties are missing.</returns>
        public static GearElement ToEkoGearElement(this EkoGearProperties gearProperties)
        {
            if (gearProperties == null)
            {
                return null;
            }

            // Friction, Damper and Spring are each null when the model has no data for them.
            return new GearElement
            {
                Friction = gearProperties.ToEkoFrictionElement(),
                Damper = gearProperties.Damper?.ToEkoDamperElement(),
                Spring = gearProperties.Spring?.ToEkoSpringElement(),
            };
        }

        /// <summary>
        /// Converts the <see cref="EkoGearDamperProperties"/> to the <see cref="DamperElement"/>.
        /// </summary>
        /// <param name="damperProperties">The <see cref="EkoGearDamperProperties"/>.</param>
        /// <returns>A <see cref="DamperElement"/> or null if the properties are missing.</returns>
        public static DamperElement ToEkoDamperElement(this EkoGearDamperProperties damperProperties)
        {
            if (damperProperties == null)
            {
                return null;
            }

            // Adaption is null when there is neither an adaption type nor a table path.
            return new DamperElement
            {
                Damping = damperProperties.Damping,
                Adaption = damperProperties.ToEkoDamperAdaptionElement(),
            };
        }

        /// <summary>
        /// Converts the <see cref="EkoGearDamperProperties"/> to the <see cref="DamperAdaptionElement"/>.
        /// </summary>
        /// <param name="damperProperties">The <see cref="EkoGearDamperProperties"/>.</param>
        /// <returns>A <see cref="DamperAdaptionElement"/> or null if no adaption type is set and no table is present.</returns>
        public static DamperAdaptionElement ToEkoDamperAdaptionElement(this EkoGearDamperProperties damperProperties)
        {
            if (damperProperties == null)
            {
                return null;
            }

            // The Adaption element is omitted only when both are absent; either one alone is
            // enough to write it.
            if (damperProperties.AdaptionType == Model.DamperAdaptionType.None && damperProperties.TablePath == null)
            {
                return null;
            }

            DamperAdaptionElement damperAdaptionElement = new DamperAdaptionElement();
            // The model's None becomes a null Type, so a table path alone writes an Adaption with
            // no type.
            damperAdaptionElement.Type = damperProperties.AdaptionType.ToEkoDamperAdaptionType();
            if (damperProperties.TablePath != null)
            {
                damperAdaptionElement.Table = new TableElement();
                damperAdaptionElement.Table.Path = damperProperties.TablePath;
            }

            return damperAdaptionElement;
        }

        /// <summary>
        /// Converts the <see cref="Model.DamperAdaptionType"/> to EKO.
        /// </summary>
        /// <param name="damperAdaptionType">The <see cref="Model.DamperAdaptionType"/>.</param>
        /// <returns>The EKO <see cref="DamperAdaptionType"/>.</returns>
        public static DamperAdaptionType? ToEkoDamperAdaptionType(this Model.DamperAdaptionType damperAdaptionType)
        {
            // None has no EKO counterpart and maps to null rather than to an enum value.
            if (damperAdaptionType == Model.DamperAdaptionType.None)
            {
                return null;
            }

            // Maps by member name, ignoring case. A model member with no EKO member of the same
            // name makes Enum.Parse throw ArgumentException.
            return (DamperAdaptionType?)Enum.Parse(typeof(DamperAdaptionType), damperAdaptionType.ToString(), ignoreCase: true);
        }

        /// <summary>
        /// Converts the <see cref="EkoSpringProperties"/> to the <see cref="SpringElement"/>.
        /// </summary>
        /// <param name="springProperties">The <see cref="EkoSpringProperties"/>.</param>
        /// <returns>A <see cref="SpringElement"/> or null if the properties are missing.</returns>
        public static SpringElement ToEkoSpringElement(this EkoSpringProperties springProperties)
        {
            if (springProperties == null)
            {
                return null;
            }

            return new SpringElement
            {
                OffsetHighLoad = springProperties.OffsetHighLoad,
                StiffnessHighLoad = springProperties.StiffnessHighLoad,
                StiffnessLowLoad = springProperties.StiffnessLowLoad,
                WidthSpline = springProperties.WidthSpline,
                Adaption = springProperties.Adaption?.ToEkoSpringAdaptionElement(),
            };
        }

        /// <summary>
        /// Converts the <see cref="EkoSpringAdaptionProperties"/> to the <see cref="SpringAdaptionElement"/>.
        /// </summary>
        /// <param name="springAdaptionProperties">The <see cref="EkoSpringAdaptionProperties"/>.</param>
        /// <returns>A <see cref="SpringAdaptionElement"/> or null if the properties are missing.</returns>
        public static SpringAdaptionElement ToEkoSpringAdaptionElement(this EkoSpringAdaptionProperties springAdaptionProperties)
        {
            if (springAdaptionProperties == null)
            {
                return null;
            }

            return new SpringAdaptionElement
            {
                Type = springAdaptionProperties.Type.ToEkoSpringAdaptionType(),
                FactorHighLoad = springAdaptionProperties.FactorHighLoad,
                InertiaCalculation = springAdaptionProperties.InertiaCalculation,
                StiffnessLowLoad = springAdaptionProperties.StiffnessLowLoad?.ToEkoStiffnessLowLoadElement(),
            };
        }

        /// <summary>
        /// Converts the <see cref="Model.SpringAdaptionType"/> to EKO.
        /// </summary>
        /// <param name="springAdaptionType">The <see cref="Model.SpringAdaptionType"/>.</param>
        /// <returns>The EKO <see cref="SpringAdaptionType"/>.</returns>
        public static SpringAdaptionType? ToEkoSpringAdaptionType(this Model.SpringAdaptionType springAdaptionType)
        {
            // None maps to null, so no Type attribute is written.
            if (springAdaptionType == Model.SpringAdaptionType.None)
            {
                return null;
            }

            // Maps by member name, ignoring case. An unmatched name throws ArgumentException.
            return (SpringAdaptionType?)Enum.Parse(typeof(SpringAdaptionType), springAdaptionType.ToString(), ignoreCase: true);
        }

        /// <summary>
        /// Converts the EKO <see cref="SpringAdaptionType"/> to <see cref="Model.SpringAdaptionType"/>.
        /// </summary>
        /// <param name="springAdaptionType">The EKO <see cref="SpringAdaptionType"/>.</param>
        /// <returns>The <see cref="Model.SpringAdaptionType"/>.</returns>
        public static Model.SpringAdaptionType ToSpringAdaptionType(this SpringAdaptionType? springAdaptionType)
        {
            // The reverse of ToEkoSpringAdaptionType: null maps back to None, so the two
            // directions round-trip.
            if (springAdaptionType == null)
            {
                return Model.SpringAdaptionType.None;
            }

            // Also maps by name; an EKO member missing from the model enum throws
            // ArgumentException.
            return (Model.SpringAdaptionType)Enum.Parse(typeof(Model.SpringAdaptionType), springAdaptionType.Value.ToString(), ignoreCase: true);
        }

        /// <summary>
        /// Converts the <see cref="EkoStiffnessLowLoadProperties"/> to the <see cref="StiffnessLowLoadElement"/>.
        /// </summary>
        /// <param name="stiffnessLowLoadProperties">The <see cref="EkoStiffnessLowLoadProperties"/>.</param>
        /// <returns>A <see cref="StiffnessLowLoadElement"/> or null if the properties are missing.</returns>
        public static StiffnessLowLoadElement ToEkoStiffnessLowLoadElement(this EkoStiffnessLowLoadProperties stiffnessLowLoadProperties)
        {
            if (stiffnessLowLoadProperties == null)
            {
                return null;
            }

            StiffnessLowLoadElement stiffnessLowLoadElement = new StiffnessLowLoadElement();
            // A null Range leaves both Max and Min null.
            stiffnessLowLoadElement.Max = stiffnessLowLoadProperties.Range?.Max;
            stiffnessLowLoadElement.Min = stiffnessLowLoadProperties.Range?.Min;
            // Null coefficients are passed on; the extension returns null for them.
            stiffnessLowLoadElement.PolynomialCoefficients = stiffnessLowLoadProperties.PolynomialCoefficients.ToEkoPolynomialCoefficientsElement();
            if (stiffnessLowLoadProperties.TablePath != null)
            {
                stiffnessLowLoadElement.Table = new TableElement();
                stiffnessLowLoadElement.Table.Path = stiffnessLowLoadProperties.TablePath;
            }

            return stiffnessLowLoadElement;
        }

        /// <summary>
        /// Converts the <see cref="PolynomialCoefficients"/> to the <see cref="PolynomialCoefficientsElement"/>.
        /// </summary>
        /// <param name="polynomialCoefficients">The <see cref="PolynomialCoefficients"/>.</param>
        /// <returns>A <see cref="PolynomialCoefficientsElement"/> or null if the coefficients are missing.</returns>
        public static PolynomialCoefficientsElement ToEkoPolynomialCoefficientsElement(this PolynomialCoefficients polynomialCoefficients)
        {
            if (polynomialCoefficients == null)
            {
                return null;
            }

            return new PolynomialCoefficientsElement
            {
                P11 = polynomialCoefficients.P11,
                P12 = polynomialCoefficients.P12,
                P13 = polynomialCoefficients.P13,
                P14 = polynomialCoefficients.P14,
                P21 = polynomialCoefficients.P21,
                P22 = polynomialCoefficients.P22,
                P23 = polynomialCoefficients.P23,
                P24 = polynomialCoefficients.P24,
                P31 = polynomialCoefficients.P31,
                P32 = polynomialCoefficients.P32,
                P33 = polynomialCoefficients.P33,
                P34 = polynomialCoefficients.P34,
                P41 = polynomialCoefficients.P41,
                P42 = polynomialCoefficients.P42,
                P43 = polynomialCoefficients.P43,
                P44 = polynomialCoefficients.P44,
            };
        }

        /// <summary>
        /// Converts the <see cref="EkoSlaveTension"/> to the <see cref="TensionElement"/>.
        /// </summary>
        /// <param name="slaveTensionProperties">The <see cref="EkoSlaveTension"/>.</param>
        /// <returns>A <see cref="TensionElement"/> or null if the properties are missing.</returns>
        public static TensionElement ToEkoTensionElement(this EkoSlaveTension slaveTensionProperties)
        {
            if (slaveTensionProperties == null)
            {
                return null;
            }

            TensionElement tensionElement = new TensionElement();
            // Torque is written only when at least one of its two values is set.
            if (slaveTensionProperties.TensionMaximum != null || slaveTensionProperties.Threshold != null)
            {
                tensionElement.Torque = new TorqueElement
                {
                    TensionMaximum = slaveTensionProperties.TensionMaximum,
                    Threshold = slaveTensionProperties.Threshold,
                };
            }

            // Filter is written only when at least one of its two values is set.
            if (slaveTensionProperties.Damping != null || slaveTensionProperties.CutoffFrequency != null)
            {
                tensionElement.Filter = new FilterElement
                {
                    Damping = slaveTensionProperties.Damping,
                    CutoffFrequency = slaveTensionProperties.CutoffFrequency,
                };
            }

            // The Tension element is returned even when both Torque and Filter were left out.
            return tensionElement;
        }

        private static FrictionElement ToEkoFrictionElement(double? frictionStatic, double? frictionSteepness, double? frictionViscous)
        {
            // All three null means no Friction element at all. If any one value is set, the
            // element is written and the others stay null.
            if (frictionStatic == null
                && frictionSteepness == null
                && frictionViscous == null)
            {
                return null;
            }

            return new FrictionElement
            {
                Static = frictionStatic,
                Steepness = frictionSteepness,
                Viscous = frictionViscous,
            };
        }
    }
}
