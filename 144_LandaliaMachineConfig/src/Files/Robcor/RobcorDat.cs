/*
 * Reads axis parameters out of two array variables, $EKO_DAT and $DYN_DAT, held in the inherited
 * DatModel, and packs them into the Robcor data objects. Each value is one $EKO_DAT element at a
 * fixed index; per-axis values sit in blocks where the index is a block base plus the axis number
 * 1 to 6. GetEko composes IsEkoActive, GetEkoMotor, GetEkoGear and GetEkoSlave, and the gear
 * getter composes the damper and spring getters. Only the spring of axis 1 gets the shared
 * adaption. Gear, motor and slave objects are cached per axis, so repeated calls return the same
 * mutable instance.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using EkoData;
    using Io;

    internal class RobcorDat : DatFile, IRobcorDat
    {
        /// <summary>
        /// Name of the array variable from which every Eko value in this class is read by index.
        /// </summary>
        private const string EkoDatVariableName = "$EKO_DAT";
        /// <summary>
        /// $DYN_DAT is read only element by element, through GetDynDatValue.
        /// </summary>
        private const string DynDatVariableName = "$DYN_DAT";

        /// <summary>
        /// A two-level cache, keyed by result type and then by axis number, that maps to the built
        /// object. Only GetEkoGear, GetEkoMotor and GetEkoSlave use it. Entries are only ever
        /// added, so later reads return the object as it was first built.
        /// </summary>
        private readonly Dictionary<Type, Dictionary<int, object>> cache;

        public RobcorDat(IFileInfo fileInfo)
            : base(fileInfo)
        {
            this.cache = new Dictionary<Type, Dictionary<int, object>>();
        }

        public bool ContainsEkoData()
        {
            return this.DatModel.Contains(EkoDatVariableName);
        }

        public bool ContainsDynDat()
        {
            return this.DatModel.Contains(DynDatVariableName);
        }

        public double? GetEkoFilter()
        {
            // Reads element 2 of $EKO_DAT, which is not tied to any axis. The result may be null.
            return this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 2);
        }

        public bool IsDynamicModelActive()
        {
            // Both variables must exist and both must hold #STEP2 (ordinal, case-sensitive; the parser gives enum
            // values without their '#'); a missing variable gives false.
            bool isAdapAccStep2 = this.DatModel.Contains("$ADAP_ACC") && this.DatModel.GetValue<string>("$ADAP_ACC")?.TrimStart('#') == "STEP2";
            return isAdapAccStep2 && this.DatModel.Contains("$OPT_MOVE") && this.DatModel.GetValue<string>("$OPT_MOVE")?.TrimStart('#') == "STEP2";
        }

        public EkoAxis GetEko(int axisNumber)
        {
            // A bad axis number such as 0 or 7 throws ArgumentOutOfRangeException here, before any
            // value is read.
            VerifyAxisNumberInRange(axisNumber);
            // IsActive is read fresh on each call. Motor, Gear and Slave may be cached objects
            // that are shared with earlier callers and with direct calls to their getters.
            return new EkoAxis
            {
                IsActive = this.IsEkoActive(axisNumber),
                Motor = this.GetEkoMotor(axisNumber),
                Gear = this.GetEkoGear(axisNumber),
                Slave = this.GetEkoSlave(axisNumber)
            };
        }

        public double? GetDynDatValue(int index)
        {
            // There is no range check; the index goes straight to DatModel.
            return this.DatModel.GetArrayValue<double?>(DynDatVariableName, index);
        }

        public EkoGear GetEkoGear(int axisNumber)
        {
            EkoGear ekoGear;
            // The cache is checked before the range check. This is harmless, because a value is
            // cached only after VerifyAxisNumberInRange passes, so an out-of-range axis always
            // misses the cache and reaches the throw.
            if (this.TryGetCachedValue<EkoGear>(axisNumber, out ekoGear))
            {
                return ekoGear;
            }

            VerifyAxisNumberInRange(axisNumber);

            // Each field comes from a block of per-axis entries, indexed as base plus axis. For
            // axis 3 these are static friction 27, viscous friction 39 and steepness 51.
            ekoGear = new EkoGear
            {
                StaticFriction = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 24 + axisNumber),
                SteepnessFriction = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 48 + axisNumber),
                ViscousFriction = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 36 + axisNumber),
                Damper = this.GetEkoGearDamper(axisNumber),
                Spring = this.GetEkoGearSpring(axisNumber)
            };
            // The whole tree is cached, including the Damper and Spring built above, even though
            // GetEkoGearDamper and GetEkoGearSpring build new objects whenever they are called
            // directly.
            this.AddCachedValue<EkoGear>(axisNumber, ekoGear);

            return ekoGear;
        }

        public Damper GetEkoGearDamper(int axisNumber)
        {
            VerifyAxisNumberInRange(axisNumber);
            // Damping comes from element 108 plus the axis, so 109 for axis 1 and 114 for axis 6.
            // The adaption type is one global setting shared by every axis.
            return new Damper
            {
                AdaptionType = this.GetDamperAdaptionType(),
                Damping = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 108 + axisNumber)
            };
        }

        public Spring GetEkoGearSpring(int axisNumber)
        {
            VerifyAxisNumberInRange(axisNumber);
            // Per-axis indices are 61–66 for low-load stiffness, 73–78 for high-load stiffness,
            // 85–90 for the high-load offset and 97–102 for the spline width. Axis 2, for example,
            // reads 62, 74, 86 and 98.
            var spring = new Spring
            {
                WidthSpline = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 96 + axisNumber),
                OffsetHighLoad = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 84 + axisNumber),
                StiffnessLowLoad = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 60 + axisNumber),
                StiffnessHighLoad = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 72 + axisNumber)
            };

            // The adaption comes from fixed, axis-independent indices and is set only for axis 1.
            // Springs of axes 2 to 6 keep Adaption null.
            if (axisNumber == 1)
            {
                spring.Adaption = this.GetEkoGearSpringAdaption();
            }

            return spring;
        }

        public Adaption GetEkoGearSpringAdaption()
        {
            // There is no axis parameter and no range check. FactorHighLoad is element 241, and
            // InertiaCalculation is element 7 read as int?.
            return new Adaption
            {
                Type = this.GetSpringAdaptionType(),
                StiffnessLowLoad = this.GetEkoGearSpringAdaptionStiffnessLowLoad(),
                FactorHighLoad = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 241),
                InertiaCalculation = this.DatModel.GetArrayValue<int?>(EkoDatVariableName, 7)
            };
        }

        public StiffnessLowLoad GetEkoGearSpringAdaptionStiffnessLowLoad()
        {
            // Max and Min are elements 240 and 239. PolynomialCoefficients is null when all
            // sixteen polynomial elements are absent.
            return new StiffnessLowLoad
            {
                PolynomialCoefficients = this.GetPolynomialCoefficients(),
                Max = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 240),
                Min = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 239)
            };
        }

        public EkoMotor GetEkoMotor(int axisNumber)
        {
            EkoMotor ekoMotor;
            if (this.TryGetCachedValue<EkoMotor>(axisNumber, out ekoMotor))
            {
                return ekoMotor;
            }

            VerifyAxisNumberInRange(axisNumber);

            // Axis motor blocks are 121–126 for the correction factor, 133–138 for inertia,
            // 145–150 for static friction, 157–162 for viscous friction and 169–174 for steepness.
            ekoMotor = new EkoMotor
            {
                Inertia = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 132 + axisNumber),
                CorrectionFactor = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 120 + axisNumber),
                FrictionStatic = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 144 + axisNumber),
                FrictionViscous = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 156 + axisNumber),
                FrictionSteepness = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 168 + axisNumber)
            };
            this.AddCachedValue<EkoMotor>(axisNumber, ekoMotor);

            return ekoMotor;
        }

        public Slave GetEkoSlave(int axisNumber)
        {
            Slave slave;
            if (this.TryGetCachedValue<Slave>(axisNumber, out slave))
            {
                return slave;
            }

            VerifyAxisNumberInRange(axisNumber);

            // The slave motor uses the index right after each axis motor block, plus the axis. For
            // axis 1 that gives correction factor 127 against 121 for the axis motor, and inertia
            // 139 against 133. Tension blocks are 258–263 for the maximum, 264–269 for the
            // threshold, 270–275 for the cutoff frequency and 276–281 for the damping.
            slave = new Slave
            {
                Motor = new EkoMotor
                {
                    CorrectionFactor = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 126 + axisNumber),
                    Inertia = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 138 + axisNumber),
                    FrictionStatic = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 150 + axisNumber),
                    FrictionSteepness = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 174 + axisNumber),
                    FrictionViscous = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 162 + axisNumber)
                },
                Tension = new Tension
                {
                    Torque = new Torque
                    {
                        TensionMaximum = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 257 + axisNumber),
                        Threshold = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 263 + axisNumber)
                    },
                    Filter = new Filter
                    {
                        Damping = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 275 + axisNumber),
                        CutoffFrequencey = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 269 + axisNumber)
                    }
                }
            };
            this.AddCachedValue<Slave>(axisNumber, slave);

            return slave;
        }

        public bool? IsEkoActive(int axisNumber)
        {
            VerifyAxisNumberInRange(axisNumber);
            // The flag is element 13 plus the axis, so 14 for axis 1 and 19 for axis 6.
            var ekoActive = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 13 + axisNumber);
            // Exactly 1.0 gives true, and any other number, such as 0 or 2, gives false. A missing
            // value gives null rather than false.
            return ekoActive == null ? null : ekoActive.Equals(1d);
        }

        internal SpringAdaptionType? GetSpringAdaptionType()
        {
            // Elements 5 and 8 together choose the kind: (1, 0) is Polynomial, (1, 1) is Table,
            // and any other pair, such as (0, 1) or (1, 2), is None. The result is null if either
            // element is missing.
            var eko1 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 5);
            var eko2 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 8);

            if (eko1 != null && eko2 != null)
            {
                if (eko1.Equals(1d) && eko2.Equals(0d))
                {
                    return SpringAdaptionType.Polynomial;
                }

                if (eko1.Equals(1d) && eko2.Equals(1d))
                {
                    return SpringAdaptionType.Table;
                }

                return SpringAdaptionType.None;
            }

            return null;
        }

        /// <summary>
        /// Valid axes are 1 to 6 inclusive. DebuggerStepThrough keeps the debugger from stepping
        /// into this check.
        /// </summary>
        [DebuggerStepThrough]
        private static void VerifyAxisNumberInRange(int axisNumber)
        {
            if ((axisNumber < 1) || (axisNumber > 6))
            {
                throw new ArgumentOutOfRangeException("axisNumber");
            }
        }

        /// <summary>
        /// Creates the inner dictionary for a type on first use. Dictionary.Add throws on a
        /// duplicate axis, which the getters avoid by calling this only after TryGetCachedValue has
        /// missed.
        /// </summary>
        private void AddCachedValue<T>(int axisNumber, T value)
        {
            Type key = typeof(T);
            Dictionary<int, object> typeCache;
            if (!this.cache.TryGetValue(key, out typeCache))
            {
                typeCache = new Dictionary<int, object>();
                this.cache.Add(key, typeCache);
            }

            typeCache.Add(axisNumber, value);
        }

        /// <summary>
        /// Returns false with default(T) when either the type or the axis is absent. The cast holds
        /// because AddCachedValue&lt;T&gt; stores only T values under typeof(T).
        /// </summary>
        private bool TryGetCachedValue<T>(int axisNumber, out T value)
        {
            Dictionary<int, object> typeCache;
            if (!this.cache.TryGetValue(typeof(T), out typeCache))
            {
                value = default(T);
                return false;
            }

            object cached;
            if (!typeCache.TryGetValue(axisNumber, out cached))
            {
                value = default(T);
                return false;
            }

            value = (T)cached;
            return true;
        }

        private DamperAdaptionType? GetDamperAdaptionType()
        {
            // Element 9 decides the state: 0 means Off, and any other number, such as 1 or 2,
            // means On. A missing element gives null, and the same value applies to every axis.
            var eko1 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 9);

            if (eko1 != null)
            {
                return eko1.Equals(0d) ? DamperAdaptionType.Off : DamperAdaptionType.On;
            }

            return null;
        }

        private PolynomialCoefficients GetPolynomialCoefficients()
        {
            // Elements 242 to 257 fill the matrix four at a time: the first four go to P11, P21,
            // P31 and P41, the next four to P12 through P42, and so on.
            PolynomialCoefficients poly = new PolynomialCoefficients();

            poly.P11 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 242);
            poly.P21 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 243);
            poly.P31 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 244);
            poly.P41 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 245);

            poly.P12 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 246);
            poly.P22 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 247);
            poly.P32 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 248);
            poly.P42 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 249);

            poly.P13 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 250);
            poly.P23 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 251);
            poly.P33 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 252);
            poly.P43 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 253);

            poly.P14 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 254);
            poly.P24 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 255);
            poly.P34 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 256);
            poly.P44 = this.DatModel.GetArrayValue<double?>(EkoDatVariableName, 257);

            // The comparison with the all-null instance is true only when all sixteen values are
            // null. A single present element is enough to return the object; otherwise the result
            // is null rather than an empty object.
            if (!poly.Equals(PolynomialCoefficients.Null))
            {
                return poly;
            }

            return null;
        }
    }
}
