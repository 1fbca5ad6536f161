/*
 * Supplies, for each safety product, the regular-expression patterns of the parameter ids that the
 * product makes available. SafetyProduct.IsParameterAvailable picks one list by product and
 * reports a parameter as available when any pattern in it matches, using Regex.IsMatch. The
 * patterns carry no anchors, so a pattern matches any id that merely contains it. SafeOperation is
 * never looked up here, because IsParameterAvailable returns true for it before it consults any
 * list.
 */
namespace BelneVel.SafetyConfig.SafetyProducts
{
    using System.Collections.Generic;

    public class SafetyProductParameterIds83 : ISafetyProductParameterIds
    {
        /// <summary>
        /// Each getter builds a new list on every call, so a caller that edits the returned list
        /// changes no other caller's copy. In these verbatim strings, [\\] is a regex class that
        /// matches one backslash, and [0-9]* matches zero or more digits. For example, both
        /// "SoftwareOptions\BrakeTime" and "SoftwareOptions\BrakeTime12" match the BrakeTime
        /// pattern.
        /// </summary>
        public IList<string> None
        {
            get
            {
                return new List<string>
                           {
                               @"SoftwareOptions[\\]CustomerInterface"
                             , @"SoftwareOptions[\\]US2ContactorUsage"
                             , @"SoftwareOptions[\\]operatorSafetyAck"
                             , @"SoftwareOptions[\\]BrakeTime[0-9]*"
                             , @"SoftwareOptions[\\]maxVelocityT1[0-9]*_lin"
                             , @"SoftwareOptions[\\]maxVelocityT1[0-9]*_rot"
                           };
            }
        }

        /// <summary>
        /// Repeats the six entries of None and adds the stop-tolerance, range, adjustment and
        /// reduced-velocity patterns. Because matching is unanchored,
        /// "RangeMonitoring2\Axis5_LowerBound_rot" matches both the _LowerBound pattern and the
        /// _LowerBound_rot pattern, and one hit is enough for availability.
        /// </summary>
        public IList<string> SafeRangeMonitoring
        {
            get
            {
                return new List<string>
                           {
                               @"SOPGlobal[\\]safeOperationEnabled"
                             , @"SOPGlobal[\\]MasteringInput"
                             , @"SoftwareOptions[\\]CustomerInterface"
                             , @"SoftwareOptions[\\]US2ContactorUsage"
                             , @"SoftwareOptions[\\]operatorSafetyAck"
                             , @"SoftwareOptions[\\]BrakeTime[0-9]*"
                             , @"SoftwareOptions[\\]maxVelocityT1[0-9]*_lin"
                             , @"SoftwareOptions[\\]maxVelocityT1[0-9]*_rot"
                             , @"SoftwareOptions[\\]SafetyStopTolerance[0-9]*_lin"
                             , @"SoftwareOptions[\\]SafetyStopTolerance[0-9]*_rot"
                             , @"MonitoringSpaceNames"
                             , @"RangeMonitoring[0-9]*[\\]Axis[0-9]*_enabled"
                             , @"RangeMonitoring[0-9]*[\\]Name"
                             , @"RangeMonitoring[0-9]*[\\]IsProtectedSpace"
                             , @"RangeMonitoring[0-9]*[\\]Activation"
                             , @"RangeMonitoring[0-9]*[\\]RobotStops"
                             , @"RangeMonitoring[0-9]*[\\]MonitoringStop"
                             , @"RangeMonitoring[0-9]*[\\]Axis[0-9]*_AxisNumber"
                             , @"RangeMonitoring[0-9]*[\\]Axis[0-9]*_LowerBound"
                             , @"RangeMonitoring[0-9]*[\\]Axis[0-9]*_UpperBound"
                             , @"RangeMonitoring[0-9]*[\\]Axis[0-9]*_LowerBound_rot"
                             , @"RangeMonitoring[0-9]*[\\]Axis[0-9]*_UpperBound_rot"
                             , @"RangeMonitoring[0-9]*[\\]Axis[0-9]*_LowerBound_lin"
                             , @"RangeMonitoring[0-9]*[\\]Axis[0-9]*_UpperBound_lin"
                             , @"AdjustmentMonitoring[\\]Axis[0-9]*_ReferenceAdjustmentPosition_lin"
                             , @"AdjustmentMonitoring[\\]Axis[0-9]*_ReferenceAdjustmentPosition_rot"
                             , @"AdjustmentMonitoring[\\]ReferenceCartesianPositionX"
                             , @"AdjustmentMonitoring[\\]ReferenceCartesianPositionY"
                             , @"AdjustmentMonitoring[\\]ReferenceCartesianPositionZ"
                             , @"ReducedVelocity[\\]globalAxisVel_rot"
                             , @"ReducedVelocity[\\]globalAxisVel_lin"
                           };
            }
        }

        /// <summary>
        /// Adds the safe-operation flag and the stop tolerances to None's entries, with no range or
        /// adjustment patterns, so range-monitoring ids are unavailable for this product.
        /// </summary>
        public IList<string> SafeSingleBrake
        {
            get
            {
                return new List<string>
                           {
                               @"SOPGlobal[\\]safeOperationEnabled"
                             , @"SoftwareOptions[\\]CustomerInterface"
                             , @"SoftwareOptions[\\]US2ContactorUsage"
                             , @"SoftwareOptions[\\]operatorSafetyAck"
                             , @"SoftwareOptions[\\]BrakeTime[0-9]*"
                             , @"SoftwareOptions[\\]maxVelocityT1[0-9]*_lin"
                             , @"SoftwareOptions[\\]maxVelocityT1[0-9]*_rot"
                             , @"SoftwareOptions[\\]SafetyStopTolerance[0-9]*_lin"
                             , @"SoftwareOptions[\\]SafetyStopTolerance[0-9]*_rot"
                           };
            }
        }

        /// <summary>
        /// "SOPGlobal" and "ReducedVelocity" have no separator or suffix, so they make every id
        /// that contains those words available. For example, they cover "SOPGlobal\MasteringInput",
        /// which the SafeRangeMonitoring list names explicitly.
        /// </summary>
        public IList<string> SafeVelocityMonitoring
        {
            get
            {
                return new List<string>
                           {
                               @"SOPGlobal"
                             , @"ReducedVelocity"
                             , @"SoftwareOptions[\\]CustomerInterface"
                             , @"SoftwareOptions[\\]US2ContactorUsage"
                             , @"SoftwareOptions[\\]operatorSafetyAck"
                             , @"SoftwareOptions[\\]BrakeTime[0-9]*"
                             , @"SoftwareOptions[\\]maxVelocityT1[0-9]*_lin"
                             , @"SoftwareOptions[\\]maxVelocityT1[0-9]*_rot"
                           };
            }
        }
    }
}
