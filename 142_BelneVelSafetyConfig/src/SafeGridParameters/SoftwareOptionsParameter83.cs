/*
 * Fills in the 8.3 values for the base class. It gives concrete codes for the five properties that
 * throw in the base, defines the Cartesian monitoring id, and returns null for the ProfiSafe and
 * three Sib interface codes. It also moves the T1 velocity and safety stop tolerance ids into the
 * SoftwareOptions section.
 */
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class SoftwareOptionsParameter83 : SoftwareOptionsParameter82
    {
        public override uint AutomaticCustomerInterface => 0;

        public override uint DiscreteWithOperatingModeOutput => 8;

        public override uint DiscreteC5MicroWithJr => 16;

        public override uint DiscreteC5MicroWithJrAndOperatingModeOutput => 24;

        public override uint ProfisafeWithMedical2ndBrake => 96;

        public override string CartesianMonitoringEnabledId => "SoftwareOptions\\cartesianMonitoringEnabled";

        /// <summary>
        /// Null replaces the base value of 1; the next three overrides clear the base values 2, 6
        /// and 14 in the same way.
        /// </summary>
        public override uint? ProfiSafeCustomerInterface => null;

        public override uint? SibCustomerInterface => null;

        public override uint? SibExtendedCustomerInterface => null;

        public override uint? SibRetrofitExtendedCustomerInterface => null;

        /// <summary>
        /// The axis number follows "T1" with no separator: axis 1 gives
        /// "SoftwareOptions\maxVelocityT11_lin" and axis 4 gives "maxVelocityT14_lin".
        /// </summary>
        public override string GetMaxVelocityT1LinearId(uint axisNumber)
        {
            return string.Format("SoftwareOptions\\maxVelocityT1{0}_lin", axisNumber);
        }

        public override string GetMaxVelocityT1RotatoryId(uint axisNumber)
        {
            return string.Format("SoftwareOptions\\maxVelocityT1{0}_rot", axisNumber);
        }

        /// <summary>
        /// For example, axis 3 gives "SoftwareOptions\SafetyStopTolerance3_lin", replacing the base
        /// "SafetyStop\Tolerance3_lin".
        /// </summary>
        public override string GetSafetyStopToleranceLinearId(uint axisNumber)
        {
            return string.Format("SoftwareOptions\\SafetyStopTolerance{0}_lin", axisNumber);
        }

        public override string GetSafetyStopToleranceRotatoryId(uint axisNumber)
        {
            return string.Format("SoftwareOptions\\SafetyStopTolerance{0}_rot", axisNumber);
        }
    }
}
