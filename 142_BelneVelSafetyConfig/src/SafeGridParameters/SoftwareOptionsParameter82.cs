/*
 * Provides software option ids and numeric codes for the 8.2 layout. Five code properties throw
 * NotImplementedException because this layout has no value for them, and the Cartesian monitoring
 * id is null. The virtual members are the points where the 8.3 subclass supplies those values,
 * moves the T1 velocity and tolerance ids, and clears four interface codes.
 */
using BelneVel.CoreUtil.Attributes;
using System;

namespace BelneVel.SafetyConfig.SafeGridParameters
{
    [ExcludeFromAutomaticTest]
    public class SoftwareOptionsParameter82 : ISoftwareOptionsParameter
    {
        /// <summary>
        /// Reading this property, or any of the next four, throws instead of returning a value.
        /// Code that can hold this base type must not read them unless the subclass overrides them.
        /// </summary>
        public virtual uint AutomaticCustomerInterface => throw new NotImplementedException($"The value for '{nameof(AutomaticCustomerInterface)}' is not defined in V8.2");

        public virtual uint DiscreteWithOperatingModeOutput => throw new NotImplementedException($"The value for '{nameof(DiscreteWithOperatingModeOutput)}' is not defined in V8.2");

        public virtual uint DiscreteC5MicroWithJr => throw new NotImplementedException($"The value for '{nameof(DiscreteC5MicroWithJr)}' is not defined in V8.2");

        public virtual uint DiscreteC5MicroWithJrAndOperatingModeOutput => throw new NotImplementedException($"The value for '{nameof(DiscreteC5MicroWithJrAndOperatingModeOutput)}' is not defined in V8.2");

        public virtual uint ProfisafeWithMedical2ndBrake => throw new NotImplementedException($"The value for '{nameof(ProfisafeWithMedical2ndBrake)}' is not defined in V8.2");

        /// <summary>
        /// Null marks that this layout has no such parameter; a caller that uses it as a key gets
        /// null.
        /// </summary>
        public virtual string CartesianMonitoringEnabledId => null;

        public string CustomerInterfaceParamId => "SoftwareOptions\\CustomerInterface";

        public string OperatorSafetyAcknowledgeParamId => "SoftwareOptions\\operatorSafetyAck";

        public string PeripheralContactorParamId => "SoftwareOptions\\US2ContactorUsage";

        public string RescueSystemEnabled => "SoftwareOptions\\rescueSystemEnabled";

        public string SecondBrakeEnabled => "SoftwareOptions\\secondBrakeEnabled";

        /// <summary>
        /// In this layout the T1 limits sit under the ReducedVelocity section; for example, axis 2
        /// gives "ReducedVelocity\Axis2_T1_lin".
        /// </summary>
        public virtual string GetMaxVelocityT1LinearId(uint axisNumber)
        {
            return string.Format("ReducedVelocity\\Axis{0}_T1_lin", axisNumber);
        }

        public virtual string GetMaxVelocityT1RotatoryId(uint axisNumber)
        {
            return string.Format("ReducedVelocity\\Axis{0}_T1_rot", axisNumber);
        }

        /// <summary>
        /// The tolerance ids sit under SafetyStop here; for example, axis 5 gives
        /// "SafetyStop\Tolerance5_lin".
        /// </summary>
        public virtual string GetSafetyStopToleranceLinearId(uint axisNumber)
        {
            return string.Format("SafetyStop\\Tolerance{0}_lin", axisNumber);
        }

        public virtual string GetSafetyStopToleranceRotatoryId(uint axisNumber)
        {
            return string.Format("SafetyStop\\Tolerance{0}_rot", axisNumber);
        }

        /// <summary>
        /// This is not overridden in the subclass, so both layouts use
        /// "SoftwareOptions\BrakeTime{n}".
        /// </summary>
        public virtual string GetSpaceAxisBrakeTimeParamId(uint axisNumber)
        {
            return string.Format("SoftwareOptions\\BrakeTime{0}", axisNumber);
        }

        public uint CipSafetyCustomerInterface => 19;

        public uint PeripheralContactorByKrc => 33;

        public uint PeripheralContactorNotUsed => 11;

        public uint PeripheralContactorByExternalPlc => 22;

        /// <summary>
        /// This is nullable and virtual, as are the next two Sib codes and the retrofit-extended
        /// code, because the 8.3 subclass returns null for them. The non-nullable codes here stay
        /// the same in both layouts.
        /// </summary>
        public virtual uint? ProfiSafeCustomerInterface => 1;

        public uint ProfiSafeSmallRobotCustomerInterface => 17;

        public virtual uint? SibCustomerInterface => 2;

        public virtual uint? SibExtendedCustomerInterface => 6;

        public uint SibRetrofitCustomerInterface => 8;

        public virtual uint? SibRetrofitExtendedCustomerInterface => 14;

        public uint X11CustomerInterface => 48;

        /// <summary>
        /// Codes for the option at OperatorSafetyAcknowledgeParamId; the three values just above
        /// are codes for PeripheralContactorParamId, judged only by their names.
        /// </summary>
        public uint OperatorSafetyAckByButton => 12;

        public uint OperatorSafetyAckExternalUnit => 15;
    }
}
