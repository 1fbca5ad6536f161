/*
 * Keys for the drive mappings, each equal to the field number of one field of Model.Drive,
 * Model.DriveProperties or Model.AdditionalBrakeProperties. Every message numbers its own fields,
 * so members from different messages may share a numeric value. Such members then compare equal as
 * enum values, and the name alone tells which field is meant.
 */
namespace Landalia.MachineConfig.Catalogs.Machines
{
    public partial class MadaTreeValueMapper
    {
        /// <summary>
        /// Field numbers of the drive's data as the drive mappings register them: the HD FTC parameter sets and the
        /// motor/servo data of <see cref="Model.Drive"/>, the axis and motor values of
        /// <see cref="Model.DriveProperties"/> and the times of <see cref="Model.AdditionalBrakeProperties"/>.
        /// Inside the mapper this name stands for the keys; the model's message is written <c>Model.DriveProperties</c>.
        /// </summary>
        internal enum DriveProperties
        {
            // Model.Drive
            HDFTCParams = Model.Drive.ControlParametersHdftcFieldNumber,
            /// <summary>
            /// The first three members take their values from Model.Drive and stand for whole
            /// parameter groups rather than single values.
            /// </summary>
            HDFTCGlobalParams = Model.Drive.GlobalControlParametersHdftcFieldNumber,
            MotorServoData = Model.Drive.MotorServoDataFieldNumber,

            // Model.DriveProperties
            AxisDataType = Model.DriveProperties.TypeFieldNumber,
            /// <summary>
            /// From here to SwbTrqFactor every value is a field number of Model.DriveProperties,
            /// whatever prefix the member name carries.
            /// </summary>
            AxisMessageDisable = Model.DriveProperties.MessageDisableFieldNumber,
            AxisSimulationMode = Model.DriveProperties.MotionDriverSimulationFieldNumber,
            /// <summary>
            /// The value is the number of the ExtTorqueOfInertia field.
            /// </summary>
            MotorServoExternalInertiaFactor = Model.DriveProperties.ExtTorqueOfInertiaFieldNumber,
            MaximalEnergy = Model.DriveProperties.MaximalEnergyFieldNumber,
            /// <summary>
            /// The up time maps to the RampUpTimeUnderLoad field and the stop time to the
            /// RampStopTime field.
            /// </summary>
            MotorServoUpTime = Model.DriveProperties.RampUpTimeUnderLoadFieldNumber,
            MotorServoStopTime = Model.DriveProperties.RampStopTimeFieldNumber,
            MotorServoKTCharacteristicPresent = Model.DriveProperties.KtCharacteristicFieldNumber,
            MotorServoActTimingDelay = Model.DriveProperties.DelayActValueFieldNumber,
            MotorServoCmdTimingDelay = Model.DriveProperties.DelayCmdValueFieldNumber,
            AxisInversionPosition = Model.DriveProperties.InversionPositionFieldNumber,
            AxisInversionTorque = Model.DriveProperties.InversionTorqueFieldNumber,
            AxisInversionVelocity = Model.DriveProperties.InversionVelocityFieldNumber,
            AxisMasteringChannelName = Model.DriveProperties.MasteringChannelNameFieldNumber,
            AxisMasteringType = Model.DriveProperties.MasteringTypeFieldNumber,
            MotorServoPositionLag = Model.DriveProperties.MonitoringPositionLagFieldNumber,
            MotorServoPositionLagSoft = Model.DriveProperties.MonitoringPositionLagSoftFieldNumber,
            MotorServoSpeed = Model.DriveProperties.MonitoringSpeedFieldNumber,
            MotorServoSpeedLag = Model.DriveProperties.MonitoringSpeedLagFieldNumber,
            MotorServoLimitCurrent = Model.DriveProperties.LimitCurrentFieldNumber,
            MotorServoLimitsSpeed = Model.DriveProperties.LimitSpeedFieldNumber,
            /// <summary>
            /// MotorAdditionalBrake stands for the whole additional brake field of DriveProperties,
            /// whose parts follow as separate keys.
            /// </summary>
            MotorAdditionalBrake = Model.DriveProperties.AdditionalBrakeFieldNumber,
            ContinuousCurrent = Model.DriveProperties.ContinuousCurrentFieldNumber,
            ContinuousCurrentTime = Model.DriveProperties.ContinuousCurrentTimeFieldNumber,
            RampStopTimeWithBrake = Model.DriveProperties.RampStopTimeWithBrakeFieldNumber,
            SwbTrqFactor = Model.DriveProperties.SwbTrqFactorFieldNumber,

            // Model.AdditionalBrakeProperties
            AdditionalBrakeHoldingTorque = Model.AdditionalBrakeProperties.HoldingTorqueFieldNumber,
            /// <summary>
            /// The brake times take their values from Model.AdditionalBrakeProperties, so they can
            /// equal values of DriveProperties members.
            /// </summary>
            AdditionalBrakeClosingTime = Model.AdditionalBrakeProperties.CloseTimeFieldNumber,
            AdditionalBrakeOpeningTime = Model.AdditionalBrakeProperties.OpenTimeFieldNumber,
            AdditionalBrakeDelayTime = Model.AdditionalBrakeProperties.DelayTimeFieldNumber,
            /// <summary>
            /// The value is the number of the DisableShortCircuitStop field.
            /// </summary>
            AdditionalBrakeShortCircuitStopAllowed = Model.AdditionalBrakeProperties.DisableShortCircuitStopFieldNumber,
        }
    }
}
