/*
 * Registers how each numbered field of Axis and AxisProperties nodes gets its value, mostly by
 * reading a per-axis entry from MachineDat using the axis number taken from the context.
 * RegisterAxisMappings only fills the shared Mappings registry. The lambdas run later, whenever
 * the registry resolves a field for a given context. Most entries use RegisterComplete, while
 * plain Register entries build their own MappingResult, either HandledCompletely or
 * PartiallyHandled. A robot/non-robot branch decides which reader is registered for the ids that
 * both branches share.
 */
using Landalia.MachineConfig.Catalogs.Machines.ModelProcessing;
using Landalia.MachineConfig.Files;
using Landalia.MachineConfig.Model;
using System.Collections.Generic;
using System.Linq;

namespace Landalia.MachineConfig.Catalogs.Machines
{
    public partial class MadaTreeValueMapper : ValueMapperBase
    {
        /// <summary>
        /// IsRobot is evaluated once here, during registration, not per lookup. The branch it picks
        /// therefore stays fixed for every later resolution made through this mapper's Mappings.
        /// </summary>
        private void RegisterAxisMappings()
        {
            // Reads the number through the context's own GetAxisNumber, as do the entries for id
            // 12 in both branches below. The other entries pass the context to the mapper's
            // GetAxisNumber helper.
            Mappings.RegisterComplete<Axis, int>(1, c => c.GetAxisNumber());
            Mappings.RegisterComplete<Axis, AxisBrakeTest>(8, GetBrakeTestSettings);
            Mappings.Register<Axis>(6, c => MappingResult.HandledCompletely(MachineDat.GetHomePositions(GetAxisNumber(c))));
            Mappings.Register<Axis>(7, c => MappingResult.HandledCompletely(MachineDat.GetWorkspaceRanges(GetAxisNumber(c))));
            // Unlike the neighbouring entries, the drive built by CreateDrive is returned as
            // PartiallyHandled, not as a complete result.
            Mappings.Register<Axis>(3, c => MappingResult.PartiallyHandled(CreateDrive(c)));
            // ToArray materialises the couplings when the mapping runs, so the stored value is a
            // fixed array rather than a lazily re-enumerated sequence.
            Mappings.RegisterComplete<Axis, IEnumerable<AxisCoupling>>(9, c => GetAxisCouplings(c).ToArray());

            Mappings.RegisterComplete<Axis, DynamicData>(10, ReadDynamicData);
            Mappings.RegisterComplete<Axis, AxisMotionModes>(11, ReadAxisMotionModes);



            // A constant that ignores the context, so every axis gets the same string.
            Mappings.RegisterComplete<AxisProperties, string>(2, _ => "KRC");
            Mappings.RegisterComplete<AxisProperties, double>(19, c => FromMachineDat<double>("$APO_DIS_PTP", GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, AxisType>(3, GetAxisType);
            Mappings.RegisterComplete<AxisProperties, ControlType>(47, GetAxisControlType);
            Mappings.RegisterComplete<AxisProperties, int>(17, c => FromMachineDat<int>("$RED_ACC_OV"   , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, int?>(15, c => FromMachineDat<int?>("$RED_ACC_AXC"  , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, int?>(18, c => FromMachineDat<int?>("$RED_VEL_AXC"  , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, int>(16, c => FromMachineDat<int>("$RED_ACC_EMX"  , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, double>(4, c => FromMachineDat<double>("$VEL_AX_JUS"  , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, double>(5, c => FromMachineDat<double>("$L_EMT_MAX"   , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, double?>(11, c => MachineDat.GetMaximumJerk(GetAxisNumber(c), () => 1000));
            Mappings.RegisterComplete<AxisProperties, Fraction>(14, c => MachineDat.GetMotorAxisGearRatio(GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, double>(20, c => FromMachineDat<double>("$IN_POS_MA"   , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, double>(21, c => FromMachineDat<double>("$VEL_AXIS_MA"  , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, double>(22, c => FromMachineDat<double>("$MAMES"       , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, AxisRange>(23, c => MachineDat.GetSoftwareBounds(GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, AxisDirection>(25, c => FromMachineDat<AxisDirection>("$AXIS_DIR"   , GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, bool?>(35, GetPositionTrackerRequired);
            // The null-conditional means an axis without a linked sensor yields null here and on
            // the next line instead of throwing. The sensor-file entry below follows the same
            // pattern.
            Mappings.RegisterComplete<AxisProperties, bool?>(37, context => GetLinkedSensor(context)?.DriveSide);
            Mappings.RegisterComplete<AxisProperties, bool?>(36, context => GetLinkedSensor(context)?.ForwardMastering);
            Mappings.RegisterComplete<AxisProperties, bool?>(38, context => GetSensorFile(context)?.SensorSimulation);
            Mappings.RegisterComplete<AxisProperties, AxisEncoderData>(39, GetEncoderData);
            // Ids 34 and 40 are registered to always resolve to null, whatever the axis.
            Mappings.RegisterComplete<AxisProperties, int?>(34, c => null);
            Mappings.RegisterComplete<AxisProperties, AxisRange>(40, c => null);
            Mappings.RegisterComplete<AxisProperties, int?>(43, c => FromMachineDat<int?>("$RED_VEL_ECO_LEVEL", GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, int?>(44, c => FromMachineDat<int?>("$RED_ACC_ECO_LEVEL", GetAxisNumber(c)));
            Mappings.RegisterComplete<AxisProperties, bool>(46, GetModelControlActivated);
            Mappings.RegisterComplete<AxisProperties, double?>(49, c => MachineDat.GetAccelerationCommand(GetAxisNumber(c), () => null));
            Mappings.RegisterComplete<AxisProperties, double?>(48, c => MachineDat.GetVelocityCommand(GetAxisNumber(c), () => null));
            Mappings.RegisterComplete<AxisProperties, bool?>(50, c => MachineDat.GetValue<bool?>("$RECOVERY_MASTERING_AXES", GetAxisNumber(c)));

            // Ids 6-10, 12, 13 and 26-31 are registered in both branches, and id 45 is too. Ids 42
            // and 45 with a computed value exist only for robots.
            if (IsRobot())
            {
                Mappings.RegisterComplete<AxisProperties, bool?>(30, c => null);
                Mappings.RegisterComplete<AxisProperties, bool?>(31, c => null);
                Mappings.RegisterComplete<AxisProperties, double>(12, c => FromMachineDat<double>("$INC_AXIS", c.GetAxisNumber()));
                // Registered through plain Register, so GetEmergencyStopGearTorque returns its own
                // MappingResult. The non-robot branch registers id 29 as a complete double? that
                // is always null.
                Mappings.Register<AxisProperties>(29, GetEmergencyStopGearTorque);
                Mappings.RegisterComplete<AxisProperties, CalibrationDirection>(26, c => FromMachineDat<CalibrationDirection>("$DIR_CAL"   , GetAxisNumber(c)));
                Mappings.RegisterComplete<AxisProperties, double>(6, c => FromMachineDat<double>("$ST_TOL_VEL" , GetAxisNumber(c)));
                Mappings.RegisterComplete<AxisProperties, int>(7, c => FromMachineDat<int>("$TIME_POS"  , GetAxisNumber(c)));
                Mappings.RegisterComplete<AxisProperties, int>(8, c => FromMachineDat<int>("$VEL_CPT1_MA", GetAxisNumber(c)));
                Mappings.RegisterComplete<AxisProperties, int>(9, c => FromMachineDat<int>("$VEL_MOT_MON", GetAxisNumber(c)));
                Mappings.RegisterComplete<AxisProperties, double>(10, c => FromMachineDat<double>("$COM_VAL_MI"  , GetAxisNumber(c)));
                Mappings.RegisterComplete<AxisProperties, double>(13, c => FromMachineDat<double>("$AXIS_JERK"   , GetAxisNumber(c)));
                Mappings.RegisterComplete<AxisProperties, bool>(27, c => FromMachineDat<bool>("$SIMULATED_AXIS", GetAxisNumber(c)));
                Mappings.RegisterComplete<AxisProperties, bool>(28, c => FromMachineDat<bool>("$ACTIVE_AXIS_MASK", GetAxisNumber(c)));
                Mappings.RegisterComplete<AxisProperties, LoadData>(42, c => GetDefaultLoadData(c));
                // Returns null when the mastering sequence equals the axis's own number. For
                // example, axis 3 with sequence 3 gives null, while axis 3 with sequence 1 gives
                // 1.
                Mappings.RegisterComplete<AxisProperties, int?>(45, c =>
                                                                                                                        {
                                                                                                                            var axisNumber        = GetAxisNumber(c);
                                                                                                                            var masteringSequence = MachineDat.GetMasteringSequence(axisNumber);
                                                                                                                            return axisNumber == masteringSequence ? null : masteringSequence;
                                                                                                                        });
            }
            else
            {
                // For the same id, this branch registers bool? null where the robot branch reads
                // $SIMULATED_AXIS as bool. Ids 28, 30 and 31 likewise differ between the branches.
                Mappings.RegisterComplete<AxisProperties, bool?>(27, c => null);
                // GetValueOrDefault is called with a false fallback of type bool, and the result
                // is registered as bool?.
                Mappings.RegisterComplete<AxisProperties, bool?>(30, c => MachineDat.GetValueOrDefault("$EX_AX_ASYNC", GetAxisNumber(c), false));
                Mappings.RegisterComplete<AxisProperties, bool?>(31, c => MachineDat.GetValueOrDefault<bool>("$ASYNC_T1_FAST", GetAxisNumber(c), false));
                Mappings.RegisterComplete<AxisProperties, CalibrationDirection>(26, c => MachineDat.GetValueOrDefault<CalibrationDirection>("$DIR_CAL", GetAxisNumber(c), CalibrationDirection.PositiveDirection));
                Mappings.RegisterComplete<AxisProperties, double>(6, c => MachineDat.GetValueOrDefault("$ST_TOL_VEL", GetAxisNumber(c), 15d));
                Mappings.RegisterComplete<AxisProperties, int>(7, c => MachineDat.GetValueOrDefault("$TIME_POS", GetAxisNumber(c), 512));
                Mappings.RegisterComplete<AxisProperties, int>(8, c => MachineDat.GetValueOrDefault("$VEL_CPT1_MA", GetAxisNumber(c), 29));
                Mappings.RegisterComplete<AxisProperties, int>(9, c => MachineDat.GetValueOrDefault("$VEL_MOT_MON", GetAxisNumber(c), 136));
                Mappings.RegisterComplete<AxisProperties, double>(10, c => MachineDat.GetValueOrDefault("$COM_VAL_MI", GetAxisNumber(c), 150d));
                Mappings.RegisterComplete<AxisProperties, double>(13, c => MachineDat.GetValueOrDefault("$AXIS_JERK", GetAxisNumber(c), 1e+19));
                // Reads $INC_EXTAX where the robot branch reads $INC_AXIS for the same id 12.
                Mappings.RegisterComplete<AxisProperties, double>(12, c => FromMachineDat<double>("$INC_EXTAX", c.GetAxisNumber()));
                Mappings.RegisterComplete<AxisProperties, bool?>(28, c => null);
                Mappings.RegisterComplete<AxisProperties, double?>(29, c => null);
                Mappings.RegisterComplete<AxisProperties, int?>(45, c => null);
            }

        }
    }
}
