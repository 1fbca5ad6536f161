/*
 * Converts axis dynamics between the model's DynamicData and the AxisElement XML wrapper in both
 * directions, and also handles platform and flange-load conversions. Toward XML, ToAxisElement
 * calls one internal helper per child element. The optional parts (geometry, passive geometry,
 * additional load, counterbalance) map null to null, while gear and motor are mandatory and throw
 * ArgumentNullException. Required numeric fields go through the private GetValueOrDefault
 * extension, which turns a missing value into a MadaGenerationException naming the field. Toward
 * the model, ToDynamicData runs the private To* helpers and then SetCounterBalanceSystem, copying
 * values across without those checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landalia.MachineConfig.Generators;
using Landalia.MachineConfig.Model;
using Landalia.MachineConfig.Tools;
using Convert = Landalia.MachineConfig.Tools.Convert;

namespace Landalia.MachineConfig.Files.AxisData
{
    /// <summary>
    /// Provides a set of static convert methods to use for converting axis data.
    /// </summary>
    public static class AxisDataConvertExtensions
    {
        #region Destination Model.DynamicData => Files.AxisData.AxisElement

        /// <summary>
        /// Converts the specified Model.DynamicData to a AxisElement.
        /// </summary>
        /// <param name="dynamicData">Axis data to convert.</param>
        /// <param name="axisNumber">Axis number of the converted data.</param>
        /// <returns>Converted AxisElement.</returns>
        public static AxisElement ToAxisElement(this DynamicData dynamicData, int axisNumber)
        {
            // The axis number is not part of DynamicData, so the caller supplies it and it goes
            // straight into the Number attribute. The gear and motor helpers throw when their part
            // is absent, so a DynamicData without them cannot be converted. The counterbalance
            // helper receives the whole DynamicData because it needs both the oneof case and the
            // enabled flag.
            return new AxisElement
            {
                Number = axisNumber,
                Geometry = ToGeometryElement(dynamicData.Geometry),
                PassiveGeometry = ToPassiveGeometryElement(dynamicData.PassiveGeometry),
                Motor = ToMotorElement(dynamicData.Motor),
                Gear = ToGearElement(dynamicData.Gear),
                AdditionalLoad = ToAdditionalLoadElement(dynamicData.AdditionalLoad, dynamicData.AdditionalLoadReference),
                CounterBalancingSystem = ToCounterBalanceSystemElement(dynamicData)
            };
        }

        /// <summary>
        /// Once a load exists its weight is required, so a load with no weight fails with "Mass can
        /// not be null". The reference string is stored on the XML element, although DynamicData
        /// keeps it in a separate property from the load.
        /// </summary>
        internal static AdditionalLoadTypeElement ToAdditionalLoadElement(LoadData loadData, string loadReference)
        {
            if (loadData == null)
            {
                return null;
            }
            return new AdditionalLoadTypeElement
            {
                Mass = new MassTypeElement
                {
                    M = loadData.Weight.GetValueOrDefault(
                        () => throw new MadaGenerationException("Mass can not be null"))
                },
                CmFrame = Convert.ToFrameElement(loadData.Frame),
                Inertia = Convert.ToXInertia(loadData.Inertia),
                LoadReference = loadReference
            };
        }

        /// <summary>
        /// Picks the XML counterbalance shape from DynamicData's oneof case. None yields no CBS
        /// element, while Spring or Hydro builds a CbsTypeElement holding only that variant. The
        /// shared CounterBalanceSystemEnabled flag is copied into either variant, and every numeric
        /// parameter of the chosen variant is required.
        /// </summary>
        internal static CbsTypeElement ToCounterBalanceSystemElement(DynamicData dynamicData)
        {
            if (dynamicData == null)
            {
                throw new ArgumentNullException("dynamicData");
            }

            switch (dynamicData.CounterBalanceSystemCase)
            {
                // With no counterbalance selected, AxisElement.CounterBalancingSystem is set to
                // null, so the CBS child is absent.
                case DynamicData.CounterBalanceSystemOneofCase.None:
                    return null;
                // Spring requires K0, L, L2, L3, R, PreLoad and Rate. Initializer assignments run
                // in order, so the first missing one raises the exception; for example, a spring
                // missing both L and Rate reports "L can not be null".
                case DynamicData.CounterBalanceSystemOneofCase.Spring:
                    return new CbsTypeElement
                    {
                        Enabled = dynamicData.CounterBalanceSystemEnabled,
                        Spring = new CounterBalanceSystemSpringElement
                        {
                            K0 = dynamicData.Spring.K0.GetValueOrDefault(
                            () => throw new MadaGenerationException("K0 can not be null")),
                            L = dynamicData.Spring.L.GetValueOrDefault(
                            () => throw new MadaGenerationException("L can not be null")),
                            L2 = dynamicData.Spring.L2.GetValueOrDefault(
                            () => throw new MadaGenerationException("L2 can not be null")),
                            L3 = dynamicData.Spring.L3.GetValueOrDefault(
                            () => throw new MadaGenerationException("L3 can not be null")),
                            R = dynamicData.Spring.R.GetValueOrDefault(
                            () => throw new MadaGenerationException("R can not be null")),
                            PreLoad = dynamicData.Spring.PreLoad.GetValueOrDefault(
                            () => throw new MadaGenerationException("PreLoad can not be null")),
                            Rate = dynamicData.Spring.Rate.GetValueOrDefault(
                            () => throw new MadaGenerationException("Rate can not be null")),
                            Mounting = Convert.ToMounting(dynamicData.Spring.Mounting)
                        }
                    };
                // Hydro requires all ten numeric values; ForceDirection is copied without a check.
                case DynamicData.CounterBalanceSystemOneofCase.Hydro:
                    return new CbsTypeElement
                    {
                        Enabled = dynamicData.CounterBalanceSystemEnabled,
                        Hydro = new CounterBalanceSystemHydroElement
                        {
                            A = dynamicData.Hydro.A.GetValueOrDefault(
                            () => throw new MadaGenerationException("A can not be null")),
                            K0 = dynamicData.Hydro.K0.GetValueOrDefault(
                            () => throw new MadaGenerationException("K0 can not be null")),
                            L = dynamicData.Hydro.L.GetValueOrDefault(
                            () => throw new MadaGenerationException("L can not be null")),
                            L2 = dynamicData.Hydro.L2.GetValueOrDefault(
                            () => throw new MadaGenerationException("L2 can not be null")),
                            L3 = dynamicData.Hydro.L3.GetValueOrDefault(
                            () => throw new MadaGenerationException("L3 can not be null")),
                            R = dynamicData.Hydro.R.GetValueOrDefault(
                            () => throw new MadaGenerationException("R can not be null")),
                            Kappa = dynamicData.Hydro.Kappa.GetValueOrDefault(
                            () => throw new MadaGenerationException("Kappa can not be null")),
                            P0 = dynamicData.Hydro.P0.GetValueOrDefault(
                            () => throw new MadaGenerationException("P0 can not be null")),
                            P1 = dynamicData.Hydro.P1.GetValueOrDefault(
                            () => throw new MadaGenerationException("P1 can not be null")),
                            V0 = dynamicData.Hydro.V0.GetValueOrDefault(
                            () => throw new MadaGenerationException("V0 can not be null")),
                            ForceDirection = dynamicData.Hydro.ForceDirection
                        }
                    };
                // Any case value not listed above is rejected rather than silently dropped.
                default:
                    throw new ArgumentOutOfRangeException("dynamicData",
                        "Unknown counter balance system.");
            }
        }

        /// <summary>
        /// Gear is mandatory, so null throws ArgumentNullException instead of returning null. The
        /// flat DynamicDataGear fields are split into three XML groups: friction, dynamic limits
        /// and the torque characteristic line.
        /// </summary>
        internal static GearTypeElement ToGearElement(DynamicDataGear dynamicDataGear)
        {
            if (dynamicDataGear == null)
            {
                throw new ArgumentNullException("dynamicDataGear");
            }

            var friction = new FrictionTypeElement
            {
                Ad = dynamicDataGear.Ad.GetValueOrDefault(
                    () => throw new MadaGenerationException("Ad can not be null")),
                Rh = dynamicDataGear.Rh.GetValueOrDefault(
                    () => throw new MadaGenerationException("Rh can not be null")),
                Rv = dynamicDataGear.Rv.GetValueOrDefault(
                    () => throw new MadaGenerationException("Rv can not be null")),
                Rz = dynamicDataGear.Rz.GetValueOrDefault(
                    () => throw new MadaGenerationException("Rz can not be null"))
            };

            // All limits except TrqRate_Em are required; TrqRate_Em is passed through as it is.
            var dynamicLimits = new GearDynamicLimitsTypeElement
            {
                Mg = dynamicDataGear.Mg.GetValueOrDefault(
                    () => throw new MadaGenerationException("Mg can not be null")),
                Mg_Em = dynamicDataGear.MgEm.GetValueOrDefault(
                    () => throw new MadaGenerationException("Mg_EM can not be null")),
                Jerk = dynamicDataGear.Jerk.GetValueOrDefault(
                    () => throw new MadaGenerationException("Jerk can not be null")),
                TrqTol = dynamicDataGear.TrqTol.GetValueOrDefault(
                    () => throw new MadaGenerationException("TrqTol can not be null")),
                TrqRate_Em = dynamicDataGear.TrqRateEm
            };

            // The X and Y characteristic points are converted by Convert; the speed-torque pairs
            // are added separately below.
            var torqueCharLine = new TorqueCharLineElement
            {
                XAxis = Convert.ToXCharLine(dynamicDataGear.XAxis),
                YAxis = Convert.ToYCharLine(dynamicDataGear.YAxis)
            };

            // Each converted pair is appended to the SpeedTorques collection the new element
            // already holds, in the order Convert.ToSpeedTorque yields them.
            foreach (var torque in Convert.ToSpeedTorque(dynamicDataGear.SpeedTorque))
            {
                torqueCharLine.SpeedTorques.Add(torque);
            }

            return new GearTypeElement
            {
                Friction = friction,
                DynamicLimits = dynamicLimits,
                TorqueCharLine = torqueCharLine
            };
        }

        /// <summary>
        /// Null geometry maps to null. Otherwise the mass is required, and CmFrame and inertia are
        /// converted by Convert.
        /// </summary>
        internal static RigidBodyTypeElement ToGeometryElement(DynamicDataGeometry dynamicDataGeometry)
        {
            if (dynamicDataGeometry == null)
            {
                return null;
            }

            return new RigidBodyTypeElement
            {
                Mass = new MassTypeElement
                {
                    M = dynamicDataGeometry.Mass.GetValueOrDefault(
                        () => throw new MadaGenerationException("Mass can not be null"))
                },
                CmFrame = Convert.ToFrameElement(dynamicDataGeometry.Frame),
                Inertia = Convert.ToXInertia(dynamicDataGeometry.Inertia)
            };
        }

        /// <summary>
        /// Motor is mandatory like gear. Only S is required; MaxEKin and TrqRateEm are copied as
        /// they are.
        /// </summary>
        internal static MotorTypeElement ToMotorElement(DynamicDataMotor dynamicDataMotor)
        {
            if (dynamicDataMotor == null)
            {
                throw new ArgumentNullException("dynamicDataMotor");
            }

            var motorTypeElement = new MotorTypeElement
            {
                DynamicLimits = new MotorDynamicLimitsTypeElement
                {
                    S = dynamicDataMotor.S.GetValueOrDefault(
                        () => throw new MadaGenerationException("S can not be null")),
                    MaxEkin = dynamicDataMotor.MaxEKin,
                    TrqRate_Em = dynamicDataMotor.TrqRateEm
                }
            };

            // The custom speed-torque block is written only when at least one pair exists. For a
            // null or empty list the element is omitted and the Enabled flag is not written, so
            // ToMotor later leaves the model's Enabled at its default.
            if (dynamicDataMotor.CustomSpeedTorque != null &&
                dynamicDataMotor.CustomSpeedTorque.Any())
            {
                motorTypeElement.CustomSpeedTorqueData = new CustomSpeedTorqueDataElement
                {
                    Enabled = dynamicDataMotor.Enabled
                };

                foreach (var element in Convert.ToSpeedTorque(dynamicDataMotor.CustomSpeedTorque))
                {
                    motorTypeElement.CustomSpeedTorqueData.SpeedTorques.Add(element);
                }
            }

            return motorTypeElement;
        }

        /// <summary>
        /// Null maps to null. Otherwise both the coupling factor and the mass are required; for
        /// example, a passive geometry with a mass but no coupling factor throws "CouplingFactor
        /// can not be null".
        /// </summary>
        internal static PassiveGeometryTypeElement ToPassiveGeometryElement(
            DynamicDataPassiveGeometry dynamicDataPassiveGeometry)
        {
            if (dynamicDataPassiveGeometry == null)
            {
                return null;
            }

            return new PassiveGeometryTypeElement
            {
                CouplingFactor = new CouplingFactorElement
                {
                    R =
                        dynamicDataPassiveGeometry.CouplingFactor.GetValueOrDefault(
                            () => throw new MadaGenerationException("CouplingFactor can not be null"))
                },
                Mass = new MassTypeElement
                {
                    M =
                        dynamicDataPassiveGeometry.Mass.GetValueOrDefault(
                            () => throw new MadaGenerationException("Mass can not be null"))
                },
                CmFrame = Convert.ToFrameElement(dynamicDataPassiveGeometry.Frame),
                Inertia = Convert.ToXInertia(dynamicDataPassiveGeometry.Inertia)
            };
        }

        /// <summary>
        /// Returns the value when present and otherwise invokes the supplied function. Every call
        /// in this class passes a lambda that throws MadaGenerationException, so a missing value
        /// aborts the conversion instead of yielding a default.
        /// </summary>
        private static double GetValueOrDefault(this double? doubleValue, Func<double> defaultValue)
        {
            // ReSharper disable once ConvertIfStatementToReturnStatement
            if (doubleValue.HasValue)
            {
                return doubleValue.Value;
            }

            return defaultValue.Invoke();
        }

        #endregion Destination Model.DynamicData => Files.AxisData.AxisElement

        #region Destination AxisElement => DynamicData

        /// <summary>
        /// Copies the counterbalance from XML into the model. The enabled flag is copied even when
        /// there is no CBS element, in which case it becomes null. Spring is checked first, so an
        /// element holding both Spring and Hydro yields only Spring; with neither, no variant is
        /// set.
        /// </summary>
        private static void SetCounterBalanceSystem(DynamicData dynamicData, AxisElement axisData)
        {
            dynamicData.CounterBalanceSystemEnabled = axisData.CounterBalancingSystem?.Enabled;
            if (axisData.CounterBalancingSystem?.Spring != null)
            {
                dynamicData.Spring = new global::Landalia.MachineConfig.Model.Spring
                {
                    // Values are copied without checks, so values missing in the XML stay missing
                    // in the model. Mounting goes through ToMountingType, where an absent mounting
                    // becomes Undefined.
                    K0 = axisData.CounterBalancingSystem.Spring.K0,
                    R = axisData.CounterBalancingSystem.Spring.R,
                    L = axisData.CounterBalancingSystem.Spring.L,
                    Rate = axisData.CounterBalancingSystem.Spring.Rate,
                    PreLoad = axisData.CounterBalancingSystem.Spring.PreLoad,
                    L2 = axisData.CounterBalancingSystem.Spring.L2,
                    L3 = axisData.CounterBalancingSystem.Spring.L3,
                    Mounting = axisData.CounterBalancingSystem.Spring.Mounting.ToMountingType()
                };
            }
            else if (axisData.CounterBalancingSystem?.Hydro != null)
            {
                dynamicData.Hydro = new Hydro
                {
                    K0 = axisData.CounterBalancingSystem.Hydro.K0,
                    R = axisData.CounterBalancingSystem.Hydro.R,
                    L = axisData.CounterBalancingSystem.Hydro.L,
                    A = axisData.CounterBalancingSystem.Hydro.A,
                    V0 = axisData.CounterBalancingSystem.Hydro.V0,
                    P0 = axisData.CounterBalancingSystem.Hydro.P0,
                    P1 = axisData.CounterBalancingSystem.Hydro.P1,
                    Kappa = axisData.CounterBalancingSystem.Hydro.Kappa,
                    L2 = axisData.CounterBalancingSystem.Hydro.L2,
                    L3 = axisData.CounterBalancingSystem.Hydro.L3,
                    ForceDirection = axisData.CounterBalancingSystem.Hydro.ForceDirection
                };
            }
        }

        /// <summary>
        /// Null maps to null. Mass.M becomes Weight, and frame and inertia go back through Convert;
        /// the load reference is handled in ToDynamicData.
        /// </summary>
        private static LoadData ToAdditionalLoad(AdditionalLoadTypeElement additionalLoad)
        {
            if (additionalLoad == null)
            {
                return null;
            }
            return new LoadData
            {
                Weight = additionalLoad.Mass.M,
                Frame = Convert.ToFrame(additionalLoad.CmFrame),
                Inertia = Convert.ToInertia(additionalLoad.Inertia)
            };
        }

        /// <summary>
        /// Lazily copies XML speed-torque pairs into model pairs. A null source yields an empty
        /// sequence instead of throwing, so a gear without pairs adds nothing.
        /// </summary>
        private static IEnumerable<Model.SpeedTorque> ToRepeated(IEnumerable<SpeedTorqueElement> speedTorqueElements)
        {
            if (speedTorqueElements == null)
            {
                yield break;
            }

            foreach (var candidate in speedTorqueElements)
            {
                yield return new Model.SpeedTorque { Torque = candidate.Torque, Speed = candidate.Speed };
            }
        }

        /// <summary>
        /// Null maps to null; otherwise the seven X points are copied one to one.
        /// </summary>
        private static XTorqueCharLine ToCharLine(XAxisTorqueCharLineElement candidate)
        {
            if (candidate == null)
            {
                return null;
            }

            return new XTorqueCharLine
            {
                X1 = candidate.X1,
                X2 = candidate.X2,
                X3 = candidate.X3,
                X4 = candidate.X4,
                X5 = candidate.X5,
                X6 = candidate.X6,
                X7 = candidate.X7
            };
        }

        /// <summary>
        /// Null maps to null; otherwise the seven Y points are copied one to one.
        /// </summary>
        private static YTorqueCharLine ToCharLine(YAxisTorqueCharLineElement candidate)
        {
            if (candidate == null)
            {
                return null;
            }

            return new YTorqueCharLine
            {
                Y1 = candidate.Y1,
                Y2 = candidate.Y2,
                Y3 = candidate.Y3,
                Y4 = candidate.Y4,
                Y5 = candidate.Y5,
                Y6 = candidate.Y6,
                Y7 = candidate.Y7
            };
        }

        /// <summary>
        /// Reverse of ToGearElement: the three XML groups are flattened back into one
        /// DynamicDataGear. The collection initializer hands the whole ToRepeated sequence to a
        /// single Add call on SpeedTorque.
        /// </summary>
        private static DynamicDataGear ToGear(GearTypeElement gear)
        {
            return new DynamicDataGear
            {
                Mg = gear.DynamicLimits.Mg,
                TrqTol = gear.DynamicLimits.TrqTol,
                TrqRateEm = gear.DynamicLimits.TrqRate_Em,
                MgEm = gear.DynamicLimits.Mg_Em,
                Jerk = gear.DynamicLimits.Jerk,
                XAxis = ToCharLine(gear.TorqueCharLine.XAxis),
                YAxis = ToCharLine(gear.TorqueCharLine.YAxis),
                SpeedTorque =
                {
                    ToRepeated(gear.TorqueCharLine.SpeedTorques)
                },
                Rh = gear.Friction.Rh,
                Rv = gear.Friction.Rv,
                Rz = gear.Friction.Rz,
                Ad = gear.Friction.Ad
            };
        }

        private static DynamicDataGeometry ToGeometry(RigidBodyTypeElement geometry)
        {
            if (geometry == null)
            {
                return null;
            }

            return new DynamicDataGeometry
            {
                Mass = geometry.Mass.M,
                Frame = Convert.ToFrame(geometry.CmFrame),
                Inertia = Convert.ToInertia(geometry.Inertia)
            };
        }

        /// <summary>
        /// Copies the three limits. When a custom speed-torque block exists, it also copies each
        /// pair and the Enabled flag; without that block, the model's list and flag keep their
        /// defaults.
        /// </summary>
        private static DynamicDataMotor ToMotor(MotorTypeElement motor)
        {
            var newDynamicDataMotor = new DynamicDataMotor
            {
                S = motor.DynamicLimits.S,
                MaxEKin = motor.DynamicLimits.MaxEkin,
                TrqRateEm = motor.DynamicLimits.TrqRate_Em
            };

            if (motor.CustomSpeedTorqueData != null)
            {
                foreach (var candidate in motor.CustomSpeedTorqueData.SpeedTorques)
                {
                    newDynamicDataMotor.CustomSpeedTorque.Add(new Model.SpeedTorque
                    {
                        Speed = candidate.Speed,
                        Torque = candidate.Torque
                    });
                }

                newDynamicDataMotor.Enabled = motor.CustomSpeedTorqueData.Enabled;
            }
            return newDynamicDataMotor;
        }

        /// <summary>
        /// Converts nullable <see cref="MountingType"/>.
        /// </summary>
        /// <param name="moutingType"><see cref="MountingType"/> instance.</param>
        /// <returns>Converted <see cref="Model.DynamicDataMountingType"/>.</returns>
        public static DynamicDataMountingType ToMountingType(this MountingType? moutingType)
        {
            // Null or any value not listed becomes Undefined; for example, Ceiling maps to Ceiling
            // and null maps to Undefined.
            switch (moutingType)
            {
                case MountingType.Floor:
                    return DynamicDataMountingType.Floor;
                case MountingType.Ceiling:
                    return DynamicDataMountingType.Ceiling;
                case MountingType.Wall:
                    return DynamicDataMountingType.Wall;
                default:
                    return DynamicDataMountingType.Undefined;
            }
        }

        /// <summary>
        /// Converts the specified AxisData to a dynamic data.
        /// </summary>
        /// <param name="axisElement">AxisData to convert.</param>
        /// <returns>Converted dynamic data.</returns>
        /// <exception cref="ArgumentNullException">
        /// <i>axisElement</i> is equal to null.
        /// </exception>
        public static DynamicData ToDynamicData(this AxisElement axisElement)
        {
            if (axisElement == null)
            {
                throw new ArgumentNullException("axisElement");
            }

            // Geometry, gear, motor and additional load are converted first. The load reference
            // and the counterbalance are applied afterwards because they live in separate
            // DynamicData properties.
            var dynamicData = new DynamicData
            {
                Geometry = ToGeometry(axisElement.Geometry),
                Gear = ToGear(axisElement.Gear),
                Motor = ToMotor(axisElement.Motor),
                AdditionalLoad = ToAdditionalLoad(axisElement.AdditionalLoad)
            };

            // The reference is assigned only when present, so a load without one leaves
            // AdditionalLoadReference at its default instead of assigning null.
            if (axisElement.AdditionalLoad?.LoadReference != null)
            {
                dynamicData.AdditionalLoadReference = axisElement.AdditionalLoad.LoadReference;
            }

            // Sets the enabled flag and Spring or Hydro on the object already built above.
            SetCounterBalanceSystem(dynamicData, axisElement);

            return dynamicData;
        }

        #endregion Destination AxisElement => DynamicData

        #region Destination Files.AxisData.PlatformElement => Model.Platform

        /// <summary>
        /// Converts the specified PlatformTypeElement to a platform.
        /// </summary>
        /// <param name="platform">PlatformTypeElement to convert.</param>
        /// <returns>Converted platform.</returns>
        public static Platform ToPlatform(this PlatformElement platform)
        {
            // Only the platform's geometry is carried over, and a null platform maps to null.
            if (platform == null)
            {
                return null;
            }

            return new Platform
            {
                Geometry = ToGeometry(platform.Geometry),
            };
        }

        #endregion Destination Files.AxisData.PlatformElement => Model.Platform

        #region Destination Model.Platform => Files.AxisData.PlatformTypeElement

        /// <summary>
        /// Converts the specified platform to a <see cref="PlatformElement"/>.
        /// </summary>
        /// <param name="platform">Platform to convert.</param>
        /// <returns>Converted <see cref="PlatformElement"/>.</returns>
        public static PlatformElement ToPlatformElement(this Platform platform)
        {
            // Mirror of ToPlatform. It reuses ToGeometryElement, so a platform geometry also needs
            // its mass.
            return platform == null ? null : new PlatformElement { Geometry = ToGeometryElement(platform.Geometry) };
        }

        #endregion Destination Model.Platform => Files.AxisData.PlatformTypeElement

        /// <summary>
        /// A missing Mass element leaves Weight null here instead of failing; frame and inertia go
        /// through Convert.
        /// </summary>
        public static LoadData ToLoadData(this FlangeLoadElement flangeLoad) {
            if (flangeLoad == null) {
                return null;
            }

            return new LoadData {
                Frame = Convert.ToFrame(flangeLoad.CmFrame),
                Inertia = Convert.ToInertia(flangeLoad.Inertia),
                Weight = flangeLoad.Mass?.M
            };
        }
    }
}
